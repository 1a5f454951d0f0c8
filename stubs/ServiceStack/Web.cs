// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceStack.Web
{
    /// <summary>One request as the pipeline and the services see it.</summary>
    public interface IRequest
    {
        /// <summary>The path below the host's base url, decoded, e.g. "/Record/5".</summary>
        string PathInfo { get; }
        /// <summary>The HTTP verb in upper case.</summary>
        string Verb { get; }
        /// <summary>The name of the request DTO type, set by the pipeline once the route is found.</summary>
        string OperationName { get; set; }
        INameValueCollection QueryString { get; }
        INameValueCollection FormData { get; }
        INameValueCollection Headers { get; }
        /// <summary>Per request state; the pipeline also exposes it as RequestContext.Instance.Items.</summary>
        Dictionary<string, object> Items { get; }
        /// <summary>The content type the client wants back (from ?format= or Accept when not set).</summary>
        string ResponseContentType { get; set; }
        string ContentType { get; }
        string AbsoluteUri { get; }
        string RemoteIp { get; }
        string UserHostAddress { get; }
        IHttpFile[] Files { get; }
        Stream InputStream { get; }
        /// <summary>The whole body as text.</summary>
        string GetRawBody();
    }

    public interface IHttpRequest : IRequest
    {
        string HttpMethod { get; }
    }

    public interface IResponse
    {
        int StatusCode { get; set; }
        string StatusDescription { get; set; }
        string ContentType { get; set; }
        void AddHeader(string name, string value);
        Stream OutputStream { get; }
        /// <summary>True once the response has been ended; the pipeline then writes nothing more.</summary>
        bool IsClosed { get; }
        /// <summary>Ends the response.</summary>
        void Close();
    }

    public interface INameValueCollection
    {
        string[] AllKeys { get; }
        /// <summary>The values of the key joined with commas, or null.</summary>
        string this[string name] { get; }
        string Get(string name);
        string[] GetValues(string name);
        void Add(string name, string value);
        /// <summary>The wrapped System.Collections.Specialized.NameValueCollection.</summary>
        object Original { get; }
    }

    /// <summary>An uploaded file.</summary>
    public interface IHttpFile
    {
        string FileName { get; }
        string ContentType { get; }
        long ContentLength { get; }
        Stream InputStream { get; }
    }

    /// <summary>A result that carries response headers (Content-Type and Content-Length included).</summary>
    public interface IHasOptions
    {
        IDictionary<string, string> Options { get; }
    }

    /// <summary>A result that writes its own body.</summary>
    public interface IStreamWriterAsync
    {
        Task WriteToAsync(Stream responseStream, CancellationToken token = default(CancellationToken));
    }

    public interface IHttpError
    {
        HttpStatusCode StatusCode { get; }
        string Message { get; }
    }

    /// <summary>An attribute on a service or request DTO run before the service, lowest Priority first.</summary>
    public interface IHasRequestFilter
    {
        int Priority { get; }
        void RequestFilter(IRequest req, IResponse res, object requestDto);
        IHasRequestFilter Copy();
    }

    /// <summary>An attribute on a service or request DTO run on the service's result, lowest Priority first.</summary>
    public interface IHasResponseFilter
    {
        int Priority { get; }
        void ResponseFilter(IRequest req, IResponse res, object response);
        IHasResponseFilter Copy();
    }
}
