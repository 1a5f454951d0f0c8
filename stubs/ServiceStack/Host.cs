// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
// Entry point: host.Init(), then host.ProcessRequest(IRequest, IResponse) runs one request through the pipeline (tests pass a Host.BasicRequest and Host.BasicResponse); host.Start(url) serves the same pipeline over System.Net.HttpListener.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using ServiceStack.Host;
using ServiceStack.Logging;
using ServiceStack.Text;
using ServiceStack.Web;

namespace ServiceStack
{
    /// <summary>What configuration code may change on the host.</summary>
    public interface IAppHost
    {
        Funq.Container Container { get; }
        T TryResolve<T>();
        /// <summary>Run on every request before the service, after the request DTO is filled.</summary>
        List<Action<IRequest, IResponse, object>> GlobalRequestFilters { get; }
        /// <summary>Run on every service result before it is written.</summary>
        List<Action<IRequest, IResponse, object>> GlobalResponseFilters { get; }
        /// <summary>Run when a request ends, whether it succeeded or failed.</summary>
        List<Action<IRequest>> OnEndRequestCallbacks { get; }
    }

    /// <summary>
    /// A service host. Init() maps the services of the given assemblies and calls Configure.
    /// ProcessRequest runs one request: route ([Route] on the request DTOs) -> request DTO from the
    /// route, query string, form data and body -> global request filters -> IHasRequestFilter
    /// attributes of the service and DTO by Priority -> the service method for the verb (else Any)
    /// -> IHasResponseFilter attributes -> global response filters -> the result written (JSON for
    /// plain objects) -> OnEndRequest. Errors are written as {"ResponseStatus":{...}} with the
    /// HttpError's status, 400 for an ArgumentException, otherwise 500.
    /// </summary>
    public partial class ServiceStackHost : IAppHost
    {
        static readonly ILog Log = LogManager.GetLogger(typeof(ServiceStackHost));

        readonly Assembly[] serviceAssemblies;

        public ServiceStackHost(string serviceName, params Assembly[] assembliesWithServices)
        {
            ServiceName = serviceName;
            serviceAssemblies = assembliesWithServices ?? new Assembly[0];
            Container = new Funq.Container();
            GlobalRequestFilters = new List<Action<IRequest, IResponse, object>>();
            GlobalResponseFilters = new List<Action<IRequest, IResponse, object>>();
            OnEndRequestCallbacks = new List<Action<IRequest>>();
        }

        public string ServiceName { get; private set; }
        public Funq.Container Container { get; private set; }
        /// <summary>Set by Init().</summary>
        public ServiceController ServiceController { get; private set; }
        public List<Action<IRequest, IResponse, object>> GlobalRequestFilters { get; private set; }
        public List<Action<IRequest, IResponse, object>> GlobalResponseFilters { get; private set; }
        public List<Action<IRequest>> OnEndRequestCallbacks { get; private set; }

        /// <summary>Registers the container's content and the host's own settings.</summary>
        public virtual void Configure(Funq.Container container) { }

        /// <summary>Makes this the current host (HostContext.AppHost), maps the services of the
        /// assemblies, then calls Configure(Container).</summary>
        public virtual ServiceStackHost Init()
        {
            HostContext.AppHost = this;
            ServiceController = new ServiceController(serviceAssemblies);
            Configure(Container);
            return this;
        }

        public T TryResolve<T>()
        {
            return Container.TryResolve<T>();
        }

        /// <summary>Runs the OnEndRequestCallbacks; a failing callback is logged and the others still run.</summary>
        public virtual void OnEndRequest(IRequest request)
        {
            foreach (var callback in OnEndRequestCallbacks.ToArray())
            {
                try { callback(request); }
                catch (Exception ex) { Log.Error("OnEndRequest callback failed: " + ex.Message, ex); }
            }
        }

        /// <summary>
        /// Runs one request through the pipeline and ends the response. Returns the service's
        /// result, or the exception that was written as the error, or null when a filter ended the
        /// response before the service ran.
        /// </summary>
        public object ProcessRequest(IRequest req, IResponse res)
        {
            if (ServiceController == null) throw new InvalidOperationException("Call Init() before ProcessRequest.");
            object response = null;
            RequestContext.Instance.StartRequest(req);
            try
            {
                if (string.IsNullOrEmpty(req.ResponseContentType)) req.ResponseContentType = GetResponseContentType(req);

                Dictionary<string, string> pathValues;
                var restPath = ServiceController.FindRoute(req.PathInfo, req.Verb, out pathValues);
                var requestType = restPath.RequestType;
                var serviceType = ServiceController.GetServiceTypeByRequest(requestType);
                req.OperationName = requestType.Name;

                var requestDto = RequestBinder.CreateRequest(requestType, req, pathValues);

                foreach (var filter in GlobalRequestFilters.ToArray())
                {
                    filter(req, res, requestDto);
                    if (res.IsClosed) return null;
                }
                var requestFilters = serviceType.GetCustomAttributes(true).OfType<IHasRequestFilter>()
                    .Concat(requestType.GetCustomAttributes(true).OfType<IHasRequestFilter>())
                    .OrderBy(f => f.Priority);
                foreach (var filter in requestFilters)
                {
                    filter.Copy().RequestFilter(req, res, requestDto);
                    if (res.IsClosed) return null;
                }

                response = ServiceController.Execute(requestDto, req, true);

                if (response is Exception error)
                {
                    WriteError(res, error);
                    return response;
                }

                var responseFilters = serviceType.GetCustomAttributes(true).OfType<IHasResponseFilter>()
                    .Concat(requestType.GetCustomAttributes(true).OfType<IHasResponseFilter>())
                    .OrderBy(f => f.Priority);
                foreach (var filter in responseFilters)
                {
                    filter.Copy().ResponseFilter(req, res, response);
                    if (res.IsClosed) return response;
                }
                foreach (var filter in GlobalResponseFilters.ToArray())
                {
                    filter(req, res, response);
                    if (res.IsClosed) return response;
                }

                WriteResponse(res, response);
                return response;
            }
            catch (Exception ex)
            {
                if (!res.IsClosed) WriteError(res, ex);
                return ex;
            }
            finally
            {
                OnEndRequest(req);
                RequestContext.Instance.EndRequest();
                if (!res.IsClosed) res.Close();
            }
        }

        /// <summary>From ?format=json|html|xml|jsv|csv, else the first type in Accept that is not
        /// "*/*", else JSON.</summary>
        static string GetResponseContentType(IRequest req)
        {
            var format = req.QueryString?["format"];
            if (!string.IsNullOrEmpty(format))
            {
                switch (format.ToLowerInvariant())
                {
                    case "html": return MimeTypes.Html;
                    case "xml": return MimeTypes.Xml;
                    case "jsv": return MimeTypes.Jsv;
                    case "csv": return MimeTypes.Csv;
                    default: return MimeTypes.Json;
                }
            }
            var accept = req.Headers?[HttpHeaders.Accept];
            if (!string.IsNullOrEmpty(accept))
            {
                var first = accept.Split(',').Select(a => a.Split(';')[0].Trim()).FirstOrDefault(a => a.Length > 0 && a != "*/*");
                if (first != null) return first;
            }
            return MimeTypes.Json;
        }

        static void WriteResponse(IResponse res, object response)
        {
            if (response == null)
            {
                if (res.StatusCode == (int)HttpStatusCode.OK) res.StatusCode = (int)HttpStatusCode.NoContent;
                return;
            }

            var httpResult = response as HttpResult;
            if (httpResult != null)
            {
                res.StatusCode = (int)httpResult.StatusCode;
                if (httpResult.StatusDescription != null) res.StatusDescription = httpResult.StatusDescription;
                if (httpResult.ContentType != null) res.ContentType = httpResult.ContentType;
                if (httpResult.LastModified.HasValue)
                    res.AddHeader(HttpHeaders.LastModified, httpResult.LastModified.Value.ToUniversalTime().ToString("r"));
            }
            var hasOptions = response as IHasOptions;
            if (hasOptions != null)
            {
                foreach (var header in hasOptions.Options) res.AddHeader(header.Key, header.Value);
            }

            var writer = response as IStreamWriterAsync;
            if (writer != null)
            {
                if (res.ContentType == null && httpResult?.Response != null)
                {
                    var body = httpResult.Response;
                    res.ContentType = body is string ? MimeTypes.PlainText + "; charset=utf-8"
                        : body is byte[] || body is System.IO.Stream || body is System.IO.FileInfo ? MimeTypes.Binary
                        : MimeTypes.Json + "; charset=utf-8";
                }
                else if (res.ContentType == null && httpResult == null)
                {
                    res.ContentType = MimeTypes.Binary;
                }
                try
                {
                    writer.WriteToAsync(res.OutputStream).GetAwaiter().GetResult();
                }
                finally
                {
                    if (httpResult == null) (response as IDisposable)?.Dispose();
                }
                return;
            }

            var stream = response as System.IO.Stream;
            if (stream != null)
            {
                if (res.ContentType == null) res.ContentType = MimeTypes.Binary;
                using (stream) stream.CopyTo(res.OutputStream);
                return;
            }
            var bytes = response as byte[];
            if (bytes != null)
            {
                if (res.ContentType == null) res.ContentType = MimeTypes.Binary;
                res.OutputStream.Write(bytes, 0, bytes.Length);
                return;
            }
            var text = response as string;
            if (text != null)
            {
                if (res.ContentType == null) res.ContentType = MimeTypes.PlainText + "; charset=utf-8";
                WriteText(res, text);
                return;
            }
            res.ContentType = MimeTypes.Json + "; charset=utf-8";
            WriteText(res, JsonSerializer.SerializeToString(response, response.GetType()));
        }

        static void WriteText(IResponse res, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            res.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Writes {"ResponseStatus":{ErrorCode, Message}} with the error's status: an
        /// IHttpError's status, 400 for an ArgumentException, otherwise 500.</summary>
        static void WriteError(IResponse res, Exception error)
        {
            var httpError = error as IHttpError;
            var status = httpError != null ? (int)httpError.StatusCode
                : error is ArgumentException ? (int)HttpStatusCode.BadRequest
                : (int)HttpStatusCode.InternalServerError;
            if (status >= 500) Log.Error(error.Message, error);
            res.StatusCode = status;
            res.ContentType = MimeTypes.Json + "; charset=utf-8";
            var body = new Dictionary<string, ResponseStatus> { { "ResponseStatus", error.ToResponseStatus() } };
            WriteText(res, JsonSerializer.SerializeToString(body));
        }
    }

    /// <summary>A host of services; Configure registers what the services need.</summary>
    public abstract class AppHostBase : ServiceStackHost
    {
        protected AppHostBase(string serviceName, params Assembly[] assembliesWithServices)
            : base(serviceName, assembliesWithServices) { }

        public abstract override void Configure(Funq.Container container);
    }

    public static class HostContext
    {
        /// <summary>The host that last ran Init().</summary>
        public static ServiceStackHost AppHost { get; internal set; }

        public static ServiceController ServiceController
        {
            get
            {
                if (AppHost == null) throw new InvalidOperationException("No host has been initialised (call Init()).");
                return AppHost.ServiceController;
            }
        }

        /// <summary>Resolves T from the current host's container; default(T) without a host or registration.</summary>
        public static T TryResolve<T>()
        {
            return AppHost == null ? default(T) : AppHost.TryResolve<T>();
        }
    }

    /// <summary>
    /// State of the current request. While the pipeline runs a request, Items is that request's
    /// Items; outside a request it is a dictionary of the current thread of execution.
    /// </summary>
    public class RequestContext
    {
        public static readonly RequestContext Instance = new RequestContext();

        static readonly AsyncLocal<IDictionary> items = new AsyncLocal<IDictionary>();
        static readonly AsyncLocal<IRequest> currentRequest = new AsyncLocal<IRequest>();

        public IDictionary Items
        {
            get
            {
                var current = items.Value;
                if (current == null)
                {
                    current = new Dictionary<string, object>();
                    items.Value = current;
                }
                return current;
            }
        }

        internal IRequest CurrentRequest => currentRequest.Value;

        internal void StartRequest(IRequest req)
        {
            currentRequest.Value = req;
            items.Value = req.Items;
        }

        internal void EndRequest()
        {
            currentRequest.Value = null;
            items.Value = null;
        }
    }
}
