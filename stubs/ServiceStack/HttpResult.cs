// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack.Text;
using ServiceStack.Web;

namespace ServiceStack
{
    /// <summary>
    /// A response with its own status, content type, headers and body. The body is a string, byte[],
    /// Stream (written from its current position), FileInfo, or any other object (written as JSON).
    /// </summary>
    public class HttpResult : IHasOptions, IStreamWriterAsync
    {
        public HttpResult(string responseText, string contentType) : this((object)responseText, contentType) { }

        public HttpResult(byte[] responseBytes, string contentType) : this((object)responseBytes, contentType) { }

        public HttpResult(Stream responseStream, string contentType) : this((object)responseStream, contentType) { }

        /// <summary>Serves the file, with the content type of its extension and its write time.</summary>
        public HttpResult(FileInfo fileResponse) : this(fileResponse, MimeTypes.GetMimeType(fileResponse.Name))
        {
            FileInfo = fileResponse;
            LastModified = fileResponse.LastWriteTimeUtc;
        }

        /// <summary>A response without a body.</summary>
        public HttpResult(HttpStatusCode statusCode, string statusDescription) : this((object)null, null)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
        }

        HttpResult(object response, string contentType)
        {
            Response = response;
            ContentType = contentType;
            StatusCode = HttpStatusCode.OK;
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public object Response { get; set; }
        public string ContentType { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public FileInfo FileInfo { get; private set; }
        public DateTime? LastModified { get; set; }

        /// <summary>Extra response headers.</summary>
        public Dictionary<string, string> Headers { get; private set; }

        IDictionary<string, string> IHasOptions.Options => Headers;

        /// <summary>Writes the body to the stream; a Stream body is disposed afterwards.</summary>
        public async Task WriteToAsync(Stream responseStream, CancellationToken token = default(CancellationToken))
        {
            switch (Response)
            {
                case null:
                    return;
                case string text:
                    var textBytes = Encoding.UTF8.GetBytes(text);
                    await responseStream.WriteAsync(textBytes, 0, textBytes.Length, token);
                    break;
                case byte[] bytes:
                    await responseStream.WriteAsync(bytes, 0, bytes.Length, token);
                    break;
                case Stream stream:
                    using (stream)
                        await stream.CopyToAsync(responseStream, 81920, token);
                    break;
                case FileInfo file:
                    using (var fileStream = file.OpenRead())
                        await fileStream.CopyToAsync(responseStream, 81920, token);
                    break;
                default:
                    var jsonBytes = Encoding.UTF8.GetBytes(JsonSerializer.SerializeToString(Response, Response.GetType()));
                    await responseStream.WriteAsync(jsonBytes, 0, jsonBytes.Length, token);
                    break;
            }
        }
    }

    /// <summary>An error with an HTTP status; thrown or returned by a service.</summary>
    public class HttpError : Exception, IHttpError
    {
        /// <summary>An internal server error (500).</summary>
        public HttpError(string message) : this(HttpStatusCode.InternalServerError, message) { }

        public HttpError(HttpStatusCode statusCode, string errorMessage) : this(statusCode, statusCode.ToString(), errorMessage) { }

        public HttpError(HttpStatusCode statusCode, string errorCode, string errorMessage) : base(errorMessage ?? errorCode)
        {
            StatusCode = statusCode;
            ErrorCode = errorCode;
        }

        public HttpError(object responseDto, int statusCode, string errorCode, string errorMessage, Exception innerException)
            : base(errorMessage ?? errorCode, innerException)
        {
            Response = responseDto;
            StatusCode = (HttpStatusCode)statusCode;
            ErrorCode = errorCode;
        }

        public HttpStatusCode StatusCode { get; set; }
        public string ErrorCode { get; set; }

        /// <summary>The response this error was made from, if any.</summary>
        public object Response { get; set; }
    }
}
