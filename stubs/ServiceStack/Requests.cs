// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using ServiceStack.Web;

namespace ServiceStack
{
    /// <summary>An INameValueCollection over a NameValueCollection (case-insensitive keys by default).</summary>
    public class NameValueCollectionWrapper : INameValueCollection
    {
        readonly NameValueCollection data;

        public NameValueCollectionWrapper(NameValueCollection data)
        {
            this.data = data;
        }

        public string[] AllKeys => data.AllKeys;
        public string this[string name] => data[name];
        public string Get(string name) => data.Get(name);
        public string[] GetValues(string name) => data.GetValues(name);
        public void Add(string name, string value) => data.Add(name, value);
        public object Original => data;
    }
}

namespace ServiceStack.Host
{
    /// <summary>
    /// A request built in code, e.g. by a test: set the members, then pass it to
    /// ServiceStackHost.ProcessRequest. A JSON body goes in InputStream (with ContentType
    /// "application/json"); form fields go in FormData.
    /// </summary>
    public class BasicRequest : IHttpRequest
    {
        string verb = "GET";
        string absoluteUri;

        public BasicRequest()
        {
            PathInfo = "/";
            QueryString = new NameValueCollectionWrapper(new NameValueCollection());
            FormData = new NameValueCollectionWrapper(new NameValueCollection());
            Headers = new NameValueCollectionWrapper(new NameValueCollection());
            Items = new Dictionary<string, object>();
            Files = new IHttpFile[0];
            RemoteIp = "127.0.0.1";
            UserHostAddress = "127.0.0.1";
        }

        public string PathInfo { get; set; }
        /// <summary>Kept in upper case; "GET" by default.</summary>
        public string Verb { get { return verb; } set { verb = value?.ToUpperInvariant(); } }
        public string HttpMethod => Verb;
        public string OperationName { get; set; }
        public INameValueCollection QueryString { get; set; }
        public INameValueCollection FormData { get; set; }
        public INameValueCollection Headers { get; set; }
        public Dictionary<string, object> Items { get; set; }
        public string ResponseContentType { get; set; }
        public string ContentType { get; set; }
        public string RemoteIp { get; set; }
        public string UserHostAddress { get; set; }
        public IHttpFile[] Files { get; set; }
        public Stream InputStream { get; set; }

        /// <summary>When not set: "http://localhost" followed by the path and the query string.</summary>
        public string AbsoluteUri
        {
            get
            {
                if (absoluteUri != null) return absoluteUri;
                var query = string.Join("&", (QueryString?.AllKeys ?? new string[0])
                    .SelectMany(key => (QueryString.GetValues(key) ?? new string[0])
                        .Select(value => key == null ? Uri.EscapeDataString(value) : Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value))));
                return "http://localhost" + PathInfo + (query.Length > 0 ? "?" + query : "");
            }
            set { absoluteUri = value; }
        }

        /// <summary>The InputStream as UTF-8 text ("" when there is none); a seekable stream is read
        /// from its start and rewound afterwards.</summary>
        public string GetRawBody()
        {
            if (InputStream == null) return "";
            if (InputStream.CanSeek) InputStream.Position = 0;
            var reader = new StreamReader(InputStream, Encoding.UTF8);
            var text = reader.ReadToEnd();
            if (InputStream.CanSeek) InputStream.Position = 0;
            return text;
        }
    }

    /// <summary>A response that keeps everything it is given; the body is written to a MemoryStream.</summary>
    public class BasicResponse : IResponse
    {
        public BasicResponse()
        {
            StatusCode = 200;
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            OutputStream = new MemoryStream();
        }

        public int StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public string ContentType { get; set; }
        /// <summary>The headers added; Content-Type is kept in ContentType instead.</summary>
        public Dictionary<string, string> Headers { get; private set; }
        public Stream OutputStream { get; private set; }
        public bool IsClosed { get; private set; }

        public void AddHeader(string name, string value)
        {
            if (string.Equals(name, HttpHeaders.ContentType, StringComparison.OrdinalIgnoreCase)) ContentType = value;
            else Headers[name] = value;
        }

        public void Close()
        {
            IsClosed = true;
        }

        /// <summary>The body written so far, as bytes.</summary>
        public byte[] GetBody() => ((MemoryStream)OutputStream).ToArray();

        /// <summary>The body written so far, as UTF-8 text.</summary>
        public string GetBodyAsString() => Encoding.UTF8.GetString(GetBody());
    }

    /// <summary>An uploaded file.</summary>
    public class HttpFile : IHttpFile
    {
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public long ContentLength { get; set; }
        public Stream InputStream { get; set; }
    }
}
