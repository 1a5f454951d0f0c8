namespace IXVEVO.GARROLOR.Web.Configuration
{
    /// <summary>The search settings of the service.</summary>
    public class WebClientSearching
    {
        /// <summary>Results per page when a search names no page size.</summary>
        public int PageSize { get; set; } = 30;

        /// <summary>Most results per page, whatever the search asks for.</summary>
        public int MaxResultBound { get; set; } = 100;

        /// <summary>
        /// Text a client sends in place of "+" (the recursive search operator) in a query, since a
        /// "+" in a URL reads as a space. The default "+" leaves queries as they are.
        /// </summary>
        public string SearchRecursiveOption { get; set; } = "+";

        /// <summary>Whether searches always hide custom record types.</summary>
        public bool HideCustomRecordTypes { get; set; }

        /// <summary>Whether searches using a search method blocked for the user are refused.</summary>
        public bool PreventBlockedSearchMethod { get; set; }
    }
}
