// Stand-in for the native client's library that loads TrimSDKData: the search result it receives, written from TrimSDKData.
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service.UI
{
    /// <summary>The result of a search or save, as the client receives it.</summary>
    public class SearchResponse
    {
        public SearchResponse(ITrimMainObjectSearchResponse response)
        {
            Response = response;
        }

        public ITrimMainObjectSearchResponse Response { get; }
    }
}
