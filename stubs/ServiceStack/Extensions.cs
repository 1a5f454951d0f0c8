// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.IO;
using System.Net;
using ServiceStack.Web;

namespace ServiceStack
{
    public static class RequestExtensions
    {
        /// <summary>Resolves T from the host's container; default(T) when not registered.</summary>
        public static T TryResolve<T>(this IRequest req)
        {
            return HostContext.TryResolve<T>();
        }

        /// <summary>The named value from the query string, the form data or the headers, in that order.</summary>
        public static string GetParam(this IRequest req, string name)
        {
            return req.QueryString?[name] ?? req.FormData?[name] ?? req.Headers?[name];
        }

        /// <summary>The request item under the key, or null.</summary>
        public static object GetItem(this IRequest req, string key)
        {
            object value;
            return req.Items.TryGetValue(key, out value) ? value : null;
        }

        public static void SetItem(this IRequest req, string key, object value)
        {
            req.Items[key] = value;
        }
    }

    public static class ResponseExtensions
    {
        /// <summary>Ends the response as a redirect (302) to the url.</summary>
        public static void RedirectToUrl(this IResponse res, string url)
        {
            res.StatusCode = (int)HttpStatusCode.Found;
            res.AddHeader(HttpHeaders.Location, url);
            res.Close();
        }
    }

    public static class ErrorExtensions
    {
        /// <summary>The error as a ResponseStatus: the HttpError's ErrorCode or else the exception's type
        /// name, and its message.</summary>
        public static ResponseStatus ToResponseStatus(this Exception exception)
        {
            var errorCode = (exception as HttpError)?.ErrorCode;
            return new ResponseStatus(string.IsNullOrEmpty(errorCode) ? exception.GetType().Name : errorCode, exception.Message);
        }
    }

    public static class ContentTypeExtensions
    {
        /// <summary>True when both content types have the same media type, ignoring case and any
        /// parameters such as "; charset=utf-8".</summary>
        public static bool MatchesContentType(this string contentType, string matchesContentType)
        {
            if (contentType == null || matchesContentType == null) return false;
            return string.Equals(MediaType(contentType), MediaType(matchesContentType), StringComparison.OrdinalIgnoreCase);
        }

        static string MediaType(string contentType)
        {
            var semicolon = contentType.IndexOf(';');
            return (semicolon < 0 ? contentType : contentType.Substring(0, semicolon)).Trim();
        }
    }

    public static class FileExtensions
    {
        /// <summary>The whole content of the file.</summary>
        public static byte[] ReadFully(this FileInfo file)
        {
            return File.ReadAllBytes(file.FullName);
        }
    }
}
