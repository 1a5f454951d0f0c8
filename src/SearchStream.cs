/*
 * Serves a search as successive JSON pages, keeping the SDK data stream and its database open
 * between calls in a static cache keyed by the request Id. GetSearchStream leases a free cached
 * entry whose query parameters match exactly, or builds a new one; IsInUse marks the lease, and
 * every change to the cache list happens under _lockObject. GetResult writes up to one page of
 * items as a JSON object with Results and HasMoreItems, then ends the lease. The entry is removed,
 * releasing the stream and disposing the database, after the last page, after a search without an
 * Id, or when OptimiseCache finds it idle.
 */
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using ServiceStack.Logging;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Xml;

namespace IXVEVO.GARROLOR.Service
{
    public class SearchStream
    {
        protected static readonly ILog Log = LogManager.GetLogger(typeof(SearchStream));

        /// <summary>
        /// Entries may share an Id when a new search is built while an older one is leased; lookups
        /// take the newest.
        /// </summary>
        private static List<SearchStream> _cache = new List<SearchStream>();

        private TrimStreamSearch _request;
        private SDK.Database _database;
        private SDK.TrimMainObjectSearch _search;
        private SDK.PropertyOrFieldDefList _propList;
        /// <summary>
        /// Items per page, as set by CreateSearch.
        /// </summary>
        private int _pageSize;

        private static object _lockObject = new object();

        private SDK.TrimSearchDataStream _stream;

        /// <summary>
        /// Refreshed on each lease and compared by OptimiseCache to find idle entries.
        /// </summary>
        private DateTime _lastUsed = DateTime.Now;

        /// <summary>
        /// Marked by OptimiseCache; a marked entry is never leased again and is removed in the same
        /// pass.
        /// </summary>
        private bool _removeThis;

        private SearchStream(SDK.Database database, TrimStreamSearch request, WebClientSearching searchDefaults)
        {
            _database = database;
            _request = request;
            _pageSize = request.pageSize;
            _propList = null;

            var ts = new TrimSearch(_database, null, searchDefaults);

            // CreateSearch must assign its out parameter, so the page size copied from the request
            // above is always overwritten here.
            _search = ts.CreateSearch(request, out _pageSize);

            if (!String.IsNullOrWhiteSpace(_request.Id))
            {
                // Cached in use before the property list is built, so a later call with the same
                // Id does not pick up this entry until its first page is built.
                this.IsNewInCache = true;
                this.IsInUse = true;
                this.addToCache();
            }

            var propertyBuilder = new PropertyBuilder(request, database);
            if (_search != null)
            {
                // The saved-search XML is computed once here and handed to the builder as a finder
                // returning that same text.
                var searchXml = ModelToSDKconvert.ModelToSDKconvert.GetSavedSearchXml(_search);
                propertyBuilder.SetSearchXmlFinder(() => searchXml);
            }
            _propList = propertyBuilder.AsPropertyOrFieldDefList();
        }

        public SDK.BaseObjectTypes TrimType
        {
            get
            {
                return _search.TrimType;
            }
        }

        public bool IsNewInCache { get; private set; }
        public bool IsInUse { get; private set; }

        /// <summary>
        /// Treats null as an empty list and compares in order: null against an empty list is equal,
        /// while [a, b] against [b, a] is not.
        /// </summary>
        static bool listEqual(IEnumerable<string> list1, IEnumerable<string> list2)
        {
            if (list1 == list2)
                return true;

            if (list1 == null)
                list1 = new List<string>();
            if (list2 == null)
                list2 = new List<string>();
            return list1.SequenceEqual(list2);
        }

        /// <summary>
        /// Leases the newest free entry with this Id and checks that q, sortBy, Properties,
        /// TrimType, Filter, FromSearch and ApplyDefaults all match the original request. A
        /// mismatch ends the lease and throws an ArgumentException naming the first differing
        /// parameter; a missing or busy entry gives null.
        /// </summary>
        static SearchStream getStreamFromCache(TrimStreamSearch request, WebClientSearching searchDefaults)
        {
            SearchStream result = getFromCache(request.Id);
            if (result == null)
                return null;

            // Dropping the buffered page makes the next GetResult read the following items from
            // the open stream instead of returning the previous page.
            result.objectStream = null;

            result.IsNewInCache = false;

            result._lastUsed = DateTime.Now;
            if (result._request.q != request.q)
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "q");
            }

            if (!listEqual(result._request.sortBy, request.sortBy))
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "sortBy");
            }

            if (!listEqual(result._request.Properties, request.Properties))
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "Properties");
            }
            
            if (result._request.TrimType != request.TrimType)
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "TrimType");
            }
            
            if (result._request.Filter != request.Filter)
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "Filter");
            }
            
            if (result._request.FromSearch != request.FromSearch)
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "FromSearch");
            }
            
            if (result._request.ApplyDefaults != request.ApplyDefaults)
            {
                result.IsInUse = false;
                throw new ArgumentException(IXVEVO.GARROLOR.Framework.Services.Strings.Error_TrimSearch_Paramaters_Must_Match, "ApplyDefaults");
            }
            
            return result;
        }

        /// <summary>
        /// searchDefaults is only used when no cached entry can be leased and a new search is
        /// built.
        /// </summary>
        public static SearchStream GetSearchStream(SDK.Database database, TrimStreamSearch request, WebClientSearching searchDefaults)
        {
            SearchStream result = getStreamFromCache(request, searchDefaults);

            if (result == null)
                result = new SearchStream(database, request, searchDefaults);
            return result;
        }

        private SearchStream()
        {
        }




        /// <summary>
        /// Only the newest entry with this Id is considered: if it is busy or marked for removal
        /// the result is null, even when an older entry is free. A null or blank Id never matches,
        /// since only entries with a non-blank Id are cached.
        /// </summary>
        static SearchStream getFromCache(string id)
        {
            Monitor.Enter(_lockObject);
            try
            {
                SearchStream result = _cache.LastOrDefault(c => c._request.Id == id);
                if (result != null && !result.IsInUse && !result._removeThis)
                {
                    result.IsInUse = true;
                    return result;
                }
                return null;
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }

        void addToCache()
        {
            Monitor.Enter(_lockObject);
            try
            {
                _cache.Add(this);
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }

        /// <summary>
        /// Callers must hold _lockObject. The stream and database are released only when the entry
        /// has a search and is not leased; a leased entry is just taken out of the list.
        /// </summary>
        void removeFromCache()
        {
            if (!(_search == null || this.IsInUse))
            {
                if (_stream != null)
                    _stream.Release();
                if (_database != null)
                    _database.Dispose();
            }

            _cache.Remove(this);
        }

        /// <summary>
        /// Removes every entry, working from the end so each removal leaves the indexes still to
        /// visit unchanged.
        /// </summary>
        internal static void ClearCache(double lastUsed = 2)
        {
            Monitor.Enter(_lockObject);
            try
            {
                for (int pos = _cache.Count-1; pos > -1; pos--)
                {
                    _cache[pos].removeFromCache();
                }
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }
        /// <summary>
        /// Marks entries not leased and unused for more than lastUsed minutes, then removes the
        /// marked ones from the end; with the default 2, an idle entry last leased 3 minutes ago
        /// goes and one leased 1 minute ago stays. Marking first avoids changing the list while the
        /// foreach enumerates it.
        /// </summary>
        internal static void OptimiseCache(double lastUsed = 2)
        {
            Monitor.Enter(_lockObject);
            try
            {
                foreach (var item in _cache)
                {
                    if (item._lastUsed.AddMinutes(lastUsed) < DateTime.Now && !item.IsInUse)
                    {
                        item._removeThis = true;
                    }
                }

                for (int pos = _cache.Count-1; pos > -1; pos--)
                {
                    SearchStream item = _cache[pos];
                    if (item._removeThis)
                        item.removeFromCache();
                }
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }
        
        /// <summary>
        /// Called by the service when it wants to obtain a file for the stream
        /// </summary>
        public HttpResult GetResult()
        {
            return new HttpResult(getObjectStream(), "application/json");
        }

        System.Text.StringBuilder objectStream = null;

        /// <summary>
        /// Builds the page only once per lease; calling GetResult again without a new
        /// GetSearchStream returns the same text.
        /// </summary>
        string getObjectStream()
        {
            bool hasMoreItems = false;
            try
            {
                if (objectStream == null)
                {
                    objectStream = new System.Text.StringBuilder("{\"Results\":[");
                    Log.Debug("start stream iteration");

                    if (_stream == null)
                    {
                        // The data stream is opened for the first page and reused for the
                        // following ones.
                        _stream = _search.GetDataStream(_propList);
                        _stream.SetBufferSize(_pageSize + 1); // we want to know if there is 1 more item in the data stream
                        _stream.RetrieveLoginIdForLocations = _request.RetrieveLoginIdForLocations;
                    }

                    int count;
                    // Reads at most _pageSize items, separated by commas, each already serialised
                    // as JSON by the SDK.
                    for (count = 0; count < _pageSize && _stream.MoveNext(); count++)
                    {
                        if (count > 0)
                            objectStream.Append(",");

                        objectStream.Append(_stream.Current().GetAsJSONString());
                    }

                    hasMoreItems = _stream.HasMoreItems;

                    // The lease ends before the removal below, so removeFromCache also releases
                    // the stream and disposes the database.
                    IsInUse = false;

                    // The last page, or the only page of a search without an Id, frees the stream
                    // and drops the entry, so a further call with this Id starts a new search.
                    if (!hasMoreItems || String.IsNullOrWhiteSpace(_request.Id))
                    {
                        lock (_lockObject)
                        {
                            removeFromCache();
                        }
                    }
                    // XmlConvert writes lowercase true or false, which are valid JSON literals; a
                    // two-item page gives {"Results":[x,y], "HasMoreItems": true}.
                    objectStream.Append($"], \"HasMoreItems\": {XmlConvert.ToString(hasMoreItems)}}}");

                    Log.Debug("finish stream iteration");
                }

            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                // A failed page is not answered as a page, and the entry is free again.
                IsInUse = false;
                throw;
            }
            return objectStream.ToString();
        }
    }
}
