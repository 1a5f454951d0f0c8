// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using ServiceStack.Host;
using ServiceStack.Web;

namespace ServiceStack
{
    public partial class ServiceStackHost
    {
        HttpListener listener;

        /// <summary>
        /// Serves the pipeline over HTTP on the prefix (e.g. "http://127.0.0.1:18080/"): each request
        /// runs ProcessRequest on a pool thread, with PathInfo taken below the prefix's path.
        /// </summary>
        public virtual ServiceStackHost Start(string urlBase)
        {
            // Here the base class itself listens over HttpListener; in ServiceStack,
            // ServiceStackHost.Start throws NotImplementedException, and only the self-hosting
            // subclasses start a listener.
            if (!urlBase.EndsWith("/")) urlBase += "/";
            var basePath = new Uri(urlBase.Replace("://*", "://localhost").Replace("://+", "://localhost")).AbsolutePath;
            var started = new HttpListener();
            started.Prefixes.Add(urlBase);
            started.Start();
            listener = started;
            new Thread(() => Listen(started, basePath)) { IsBackground = true, Name = "ServiceStackHost " + urlBase }.Start();
            return this;
        }

        /// <summary>Stops listening; requests already running finish.</summary>
        public virtual void Stop()
        {
            var stopped = listener;
            listener = null;
            if (stopped != null) stopped.Close();
        }

        void Listen(HttpListener httpListener, string basePath)
        {
            while (httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = httpListener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => HandleContext(context, basePath));
            }
        }

        /// <summary>Runs on a pool thread, so nothing may escape: a failure here is logged and the
        /// connection closed.</summary>
        void HandleContext(HttpListenerContext context, string basePath)
        {
            var request = context.Request;
            if ((request.HttpMethod == "POST" || request.HttpMethod == "PUT") && request.ContentLength64 < 0
                && (request.Headers["Transfer-Encoding"] ?? "").IndexOf("chunked", StringComparison.OrdinalIgnoreCase) < 0)
                return;  // Mono's listener has already answered this one with 411 Length Required.
            var res = new ListenerResponse(context.Response);
            try
            {
                ProcessRequest(new ListenerRequest(request, basePath), res);
            }
            catch (Exception ex)
            {
                Log.Error("Request failed: " + ex.Message, ex);
                try { if (!res.IsClosed) res.StatusCode = (int)HttpStatusCode.InternalServerError; }
                catch (Exception) { }
            }
            finally
            {
                try { res.Close(); }
                catch (Exception ex) { Log.Error("Response could not be sent: " + ex.Message, ex); }
            }
        }
    }
}

namespace ServiceStack.Host
{
    /// <summary>An HttpListenerRequest as an IRequest; the body is read once, when first needed.</summary>
    class ListenerRequest : IHttpRequest
    {
        readonly HttpListenerRequest request;
        byte[] body;
        INameValueCollection formData;
        IHttpFile[] files;

        public ListenerRequest(HttpListenerRequest request, string basePath)
        {
            this.request = request;
            var path = request.Url.AbsolutePath;
            var prefix = basePath.TrimEnd('/');
            if (prefix.Length > 0 && path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) path = path.Substring(prefix.Length);
            PathInfo = path.Length == 0 ? "/" : Uri.UnescapeDataString(path);
            Verb = request.HttpMethod.ToUpperInvariant();
            QueryString = new NameValueCollectionWrapper(HttpUtility.ParseQueryString(request.Url.Query));
            Headers = new NameValueCollectionWrapper(request.Headers);
            Items = new Dictionary<string, object>();
            try { RemoteIp = request.RemoteEndPoint?.Address.ToString(); }
            catch (Exception) { RemoteIp = null; }  // the client has already gone
        }

        public string PathInfo { get; private set; }
        public string Verb { get; private set; }
        public string HttpMethod => Verb;
        public string OperationName { get; set; }
        public INameValueCollection QueryString { get; private set; }
        public INameValueCollection Headers { get; private set; }
        public Dictionary<string, object> Items { get; private set; }
        public string ResponseContentType { get; set; }
        public string ContentType => request.ContentType;
        public string AbsoluteUri => request.Url.AbsoluteUri;
        public string RemoteIp { get; private set; }
        public string UserHostAddress => RemoteIp;

        byte[] Body
        {
            get
            {
                if (body == null)
                {
                    using (var buffer = new MemoryStream())
                    {
                        if (request.HasEntityBody) request.InputStream.CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                }
                return body;
            }
        }

        public Stream InputStream => new MemoryStream(Body, false);

        public string GetRawBody() => Encoding.UTF8.GetString(Body);

        /// <summary>The fields of a form-urlencoded or multipart body.</summary>
        public INameValueCollection FormData
        {
            get
            {
                if (formData == null) ReadForm();
                return formData;
            }
        }

        public IHttpFile[] Files
        {
            get
            {
                if (files == null) ReadForm();
                return files;
            }
        }

        void ReadForm()
        {
            var fields = new NameValueCollection();
            var uploads = new List<IHttpFile>();
            var contentType = ContentType ?? "";
            if (contentType.MatchesContentType(MimeTypes.FormUrlEncoded))
                fields = HttpUtility.ParseQueryString(GetRawBody());
            else if (contentType.MatchesContentType(MimeTypes.MultiPartFormData))
                Multipart.Parse(Body, contentType, fields, uploads);
            formData = new NameValueCollectionWrapper(fields);
            files = uploads.ToArray();
        }
    }

    /// <summary>An HttpListenerResponse as an IResponse; the body is buffered and sent on Close.</summary>
    class ListenerResponse : IResponse
    {
        readonly HttpListenerResponse response;
        readonly MemoryStream buffer = new MemoryStream();
        string statusDescription;

        public ListenerResponse(HttpListenerResponse response)
        {
            this.response = response;
        }

        public int StatusCode { get { return response.StatusCode; } set { response.StatusCode = value; } }
        public string StatusDescription { get { return statusDescription; } set { statusDescription = value; } }
        public string ContentType { get { return response.ContentType; } set { response.ContentType = value; } }
        public Stream OutputStream => buffer;
        public bool IsClosed { get; private set; }

        /// <summary>Content-Type goes to ContentType; Content-Length is taken from the body on Close.</summary>
        public void AddHeader(string name, string value)
        {
            if (string.Equals(name, HttpHeaders.ContentType, StringComparison.OrdinalIgnoreCase)) ContentType = value;
            else if (!string.Equals(name, HttpHeaders.ContentLength, StringComparison.OrdinalIgnoreCase)) response.AddHeader(name, value);
        }

        public void Close()
        {
            if (IsClosed) return;
            IsClosed = true;
            try
            {
                response.StatusDescription = statusDescription ?? HttpWorkerRequest.GetStatusDescription(response.StatusCode);
                response.ContentLength64 = buffer.Length;
                if (buffer.Length > 0) response.OutputStream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is HttpListenerException || ex is IOException)
            {
                // The client has gone, or the listener has already answered the request itself.
            }
            finally
            {
                try { response.Close(); }
                catch (ObjectDisposedException) { }
            }
        }
    }

    /// <summary>Reads a multipart/form-data body into form fields and files.</summary>
    static class Multipart
    {
        static readonly byte[] HeaderEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
        static readonly Regex NamePattern = new Regex("\\bname=\"(?<v>[^\"]*)\"", RegexOptions.IgnoreCase);
        static readonly Regex FileNamePattern = new Regex("\\bfilename=\"(?<v>[^\"]*)\"", RegexOptions.IgnoreCase);
        static readonly Regex ContentTypePattern = new Regex("^Content-Type:\\s*(?<v>.+?)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        static readonly Regex BoundaryPattern = new Regex("boundary=(\"(?<v>[^\"]+)\"|(?<v>[^;\\s]+))", RegexOptions.IgnoreCase);

        public static void Parse(byte[] body, string contentType, NameValueCollection fields, List<IHttpFile> files)
        {
            var boundary = BoundaryPattern.Match(contentType);
            if (!boundary.Success) return;
            var delimiter = Encoding.ASCII.GetBytes("--" + boundary.Groups["v"].Value);
            int position = IndexOf(body, delimiter, 0);
            while (position >= 0)
            {
                position += delimiter.Length;
                if (position + 1 < body.Length && body[position] == '-' && body[position + 1] == '-') return;
                if (position + 1 < body.Length && body[position] == '\r' && body[position + 1] == '\n') position += 2;
                int headerEnd = IndexOf(body, HeaderEnd, position);
                if (headerEnd < 0) return;
                var headers = Encoding.UTF8.GetString(body, position, headerEnd - position);
                int start = headerEnd + HeaderEnd.Length;
                int next = IndexOf(body, delimiter, start);
                if (next < 0) return;
                int length = Math.Max(0, next - 2 - start);

                var name = NamePattern.Match(headers);
                var fileName = FileNamePattern.Match(headers);
                if (fileName.Success)
                {
                    var type = ContentTypePattern.Match(headers);
                    files.Add(new HttpFile
                    {
                        FileName = fileName.Groups["v"].Value,
                        ContentType = type.Success ? type.Groups["v"].Value : MimeTypes.Binary,
                        ContentLength = length,
                        InputStream = new MemoryStream(body, start, length, false)
                    });
                }
                else if (name.Success)
                {
                    fields.Add(name.Groups["v"].Value, Encoding.UTF8.GetString(body, start, length));
                }
                position = next;
            }
        }

        static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
