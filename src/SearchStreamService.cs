using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>Serves a streamed search one page a call; later pages come under the same request Id.</summary>
    public class SearchStreamService : MethodServiceBase
    {
        public object Get(TrimStreamSearch request)
        {
            return SearchStream.GetSearchStream(Database, request, ServiceDefaults.Searching).GetResult();
        }
    }
}
