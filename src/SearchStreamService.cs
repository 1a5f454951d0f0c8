using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>Serves a streamed search one page a call; later pages come under the same request Id.</summary>
    public class SearchStreamService : MethodServiceBase
    {
        public object Get(TrimStreamSearch request)
        {
            SearchStream.OptimiseCache();
            var stream = SearchStream.GetSearchStream(Database, request, ServiceDefaults.Searching);
            // A cached stream keeps the request's database for its later pages and disposes it when it ends.
            if (stream.IsNewInCache)
                (ServiceStack.RequestContext.Instance.Items["__trimDatabase"] as Interfaces.ITrimDatabase).ByPassDispose();
            return stream.GetResult();
        }
    }
}
