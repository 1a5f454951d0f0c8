namespace IXVEVO.GARROLOR.Framework
{
    /// <summary>
    /// An entry of a search cache, held by one search at a time (TrimSearch.SearchCacheItem). The
    /// holder releases it when its search is done, so the entry may be handed out again.
    /// </summary>
    public class SearchCacheItem
    {
        /// <summary>A new entry is in use by the search it is made for.</summary>
        public SearchCacheItem()
        {
            IsInUse = true;
        }

        public bool IsInUse { get; private set; }

        /// <summary>Marks the entry as no longer in use.</summary>
        public void Release()
        {
            IsInUse = false;
        }
    }
}
