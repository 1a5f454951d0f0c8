using System.Collections.Specialized;
using System.IO;
using System.Text;
using Funq;
using IXVEVO.GARROLOR.ServiceAPI.UIData;
using ServiceStack;
using ServiceStack.Host;

namespace IXVEVO.GARROLOR.Service.Tests
{
    /// <summary>
    /// The host the tests run behind the licence: the services of MyAppHost's assembly, configured
    /// by MyAppHost.Configure, driven through the same pipeline as the HTTP listener.
    /// </summary>
    public class TestHost : AppHostBase
    {
        static readonly object s_lock = new object();
        static TestHost s_instance;

        TestHost() : base("tests", typeof(MyAppHost).Assembly) { }

        public override void Configure(Container container)
        {
            var app = new MyAppHost();
            app.Configure(container);
            GlobalRequestFilters.AddRange(app.GlobalRequestFilters);
            OnEndRequestCallbacks.AddRange(app.OnEndRequestCallbacks);
        }

        public static TestHost Instance
        {
            get
            {
                lock (s_lock)
                    return s_instance ?? (s_instance = (TestHost)new TestHost().Init());
            }
        }

        /// <summary>One request: verb, path (with an optional query string) and a JSON body.</summary>
        public static Reply Send(string verb, string pathAndQuery, string json = null)
        {
            var host = Instance;
            var parts = pathAndQuery.Split(new[] { '?' }, 2);
            var query = new NameValueCollection();
            if (parts.Length > 1)
                foreach (var pair in parts[1].Split('&'))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    query.Add(System.Uri.UnescapeDataString(kv[0]), kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1]) : "");
                }
            var req = new BasicRequest
            {
                Verb = verb,
                PathInfo = parts[0],
                QueryString = new NameValueCollectionWrapper(query),
                ContentType = json == null ? null : "application/json",
                InputStream = new MemoryStream(Encoding.UTF8.GetBytes(json ?? "")),
                RemoteIp = "127.0.0.1",
            };
            var res = new BasicResponse();
            lock (s_lock)
                host.ProcessRequest(req, res);
            return new Reply(res.StatusCode, Encoding.UTF8.GetString(res.GetBody())) { Items = req.Items };
        }
    }

    public class Reply
    {
        public Reply(int status, string body) { Status = status; Body = body; }
        public int Status { get; }
        public string Body { get; }
        /// <summary>The request's items, as they were when it ended (e.g. the database it was served through).</summary>
        public System.Collections.Generic.Dictionary<string, object> Items { get; internal set; }
        public T As<T>() => ServiceStack.Text.JsonSerializer.DeserializeFromString<T>(Body);
        public override string ToString() => Status + " " + Body;
    }
}
