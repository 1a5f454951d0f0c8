// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// A search over the stored objects of one type: a postfix stack of clauses and operators (set
    /// by a search string or clause by clause), filters that are and-ed with it, a sort, options
    /// and paging. Enumerating it runs it over the store.
    /// </summary>
    public class TrimMainObjectSearch : IEnumerable<TrimMainObject>
    {
        /// <summary>Where a saved search (or any holder) keeps its search, as SearchAsXML.</summary>
        internal const string XmlKey = "SearchAsXML";

        List<TrimSearchStackItem> _stack = new List<TrimSearchStackItem>();
        List<TrimSearchStackItem> _filters = new List<TrimSearchStackItem>();
        readonly List<KeyValuePair<ClauseInfo, bool>> _sort = new List<KeyValuePair<ClauseInfo, bool>>();
        readonly Dictionary<PropertyIds, object> _options = new Dictionary<PropertyIds, object>();

        public TrimMainObjectSearch(Database database, BaseObjectTypes trimType)
        {
            Database = database;
            TrimType = trimType;
        }

        /// <summary>The search a saved search keeps.</summary>
        public TrimMainObjectSearch(SavedSearch savedSearch) : this(savedSearch.Database, BaseObjectTypes.Unknown)
        {
            copyFrom(LoadFrom(savedSearch, savedSearch.Database));
        }

        public Database Database { get; }
        public BaseObjectTypes TrimType { get; private set; }

        public int Purpose { get; private set; }
        public long PurposeExtra { get; private set; }
        public bool UseHideCustomRecordTypesSystemOption { get; set; }
        public bool PagingMode { get; set; }
        /// <summary>Results to pass over before the first one enumerated.</summary>
        public long SkipCount { get; set; }
        /// <summary>The most results a run returns; 0 for no limit.</summary>
        public long LimitOnRowsReturned { get; set; }
        public int OverrideBatchSize { get; set; }

        #region search, filter and sort strings

        public string SearchString => SearchParser.ToText(_stack);

        public string FilterString => SearchParser.ToText(_filters);

        public string SortString =>
            string.Join(" ", _sort.Select(s => (s.Key.Field != null ? s.Key.Field.SearchClauseName : s.Key.Name) + (s.Value ? "-" : "")));

        /// <summary>
        /// Replaces the search with the parsed string. A string that does not parse leaves the
        /// search empty and comes back as an exception with Bad set; otherwise the one returned
        /// is Good.
        /// </summary>
        public TrimParserException SetSearchString(string searchString)
        {
            try
            {
                _stack = SearchParser.Parse(searchString, TrimType, Database);
                return new TrimParserException();
            }
            catch (TrimParserException ex)
            {
                _stack = new List<TrimSearchStackItem>();
                return ex;
            }
        }

        /// <summary>Replaces the filters with the parsed string; throws a TrimParserException when it does not parse.</summary>
        public void SetFilterString(string filterString)
        {
            _filters = SearchParser.Parse(filterString, TrimType, Database);
        }

        /// <summary>Sets the sort: clause names separated by spaces, each followed by "-" to sort descending.</summary>
        public void SetSortString(string sortString)
        {
            var items = new List<KeyValuePair<ClauseInfo, bool>>();
            foreach (var part in (sortString ?? string.Empty).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var descending = part.EndsWith("-", StringComparison.Ordinal);
                var name = part.TrimEnd('-', '+');
                var info = ClauseInfo.Resolve(name, TrimType, Database);
                if (info == null || info.Kind == ClauseKind.All || info.Kind == ClauseKind.SavedSearch)
                    throw new TrimParserException("'" + name + "' cannot sort " + ObjectDef.PluralCaptionOf(TrimType) + ".");
                items.Add(new KeyValuePair<ClauseInfo, bool>(info, descending));
            }
            _sort.Clear();
            _sort.AddRange(items);
        }

        public void AddSortItemDescending(SearchClauseIds clauseId) =>
            _sort.Add(new KeyValuePair<ClauseInfo, bool>(ClauseInfo.For(clauseId), true));

        public void AddSortItemAscending(SearchClauseIds clauseId) =>
            _sort.Add(new KeyValuePair<ClauseInfo, bool>(ClauseInfo.For(clauseId), false));

        public void ClearSort() => _sort.Clear();

        public void ClearFilters() => _filters.Clear();

        public void AddFilterClause(TrimSearchClause clause)
        {
            _filters.Add(clause);
            if (_filters.Count(i => i.IsSearchClause) > 1)
                _filters.Add(new TrimSearchOperator(TrimSearchOperatorType.And));
        }

        /// <summary>The filter clauses.</summary>
        public TrimSearchClause[] GetFiltersAsArray() => _filters.OfType<TrimSearchClause>().ToArray();

        string defaultKey(string what) =>
            "Default" + what + ":" + (Database.CurrentUser == null ? 0 : Database.CurrentUser.Uri.Value) + ":" + TrimType;

        string setting(string key)
        {
            object value;
            lock (Database.Store.Settings)
                return Database.Store.Settings.TryGetValue(key, out value) ? value as string : null;
        }

        void setSetting(string key, string value)
        {
            lock (Database.Store.Settings)
                Database.Store.Settings[key] = value;
        }

        /// <summary>Keeps the filters as the current user's default for the type.</summary>
        public void SaveFiltersAsDefault() => setSetting(defaultKey("Filter"), FilterString);

        public void SaveSortAsDefault() => setSetting(defaultKey("Sort"), SortString);

        /// <summary>Sets the current user's default filters for the type (none when there are none).</summary>
        public void SetFiltersToDefault() => SetFilterString(setting(defaultKey("Filter")) ?? string.Empty);

        public void SetSortToDefault() => SetSortString(setting(defaultKey("Sort")) ?? string.Empty);

        #endregion

        #region building the stack

        public void AddSearchClause(TrimSearchClause clause) => _stack.Add(clause);

        public void And() => _stack.Add(new TrimSearchOperator(TrimSearchOperatorType.And));

        public void Or() => _stack.Add(new TrimSearchOperator(TrimSearchOperatorType.Or));

        public void Not() => _stack.Add(new TrimSearchOperator(TrimSearchOperatorType.Not));

        /// <summary>Replaces the search with one that picks every object of the type.</summary>
        public void SelectAll()
        {
            _stack = new List<TrimSearchStackItem> { new TrimSearchClause(Database, TrimType, SearchClauseIds.All) };
        }

        /// <summary>Replaces the search with one that picks the objects with these Uris.</summary>
        public void SelectByUris(TrimURIList uris)
        {
            var clause = new TrimSearchClause(Database, TrimType, TrimType == BaseObjectTypes.Record ? SearchClauseIds.RecUri : SearchClauseIds.Uri);
            clause.SetCriteriaFromUriArray(uris.Select(u => u.Value).ToArray());
            _stack = new List<TrimSearchStackItem> { clause };
        }

        public TrimSearchStack GetSearchAsStack() => new TrimSearchStack(Database, _stack);

        #endregion

        #region options and purpose

        public void SetSearchOption(PropertyValue value) => _options[value.PropertyId] = value.GetCurrentValue().Stored;

        /// <summary>The option's value: as set on this search, else the current user's search option default.</summary>
        public PropertyValue GetSearchOption(PropertyDef option)
        {
            var value = new PropertyValue(option.Id);
            object set;
            if (_options.TryGetValue(option.Id, out set))
                value.SetValue(set);
            else
                value.SetValue(new TrimUserOptionSet(Database, UserOptionSetIds.SearchUserOptions).GetProperty(option.Id));
            return value;
        }

        /// <summary>Drops the options set on this search, so the user's defaults apply.</summary>
        public void SetOptionsToDefault() => _options.Clear();

        public void SetPurpose(int purpose) => SetPurpose(purpose, 0);

        public void SetPurpose(int purpose, int purposeExtra)
        {
            Purpose = purpose;
            PurposeExtra = purposeExtra;
        }

        public void SetPurpose(int purpose, TrimMainObject purposeObject)
        {
            Purpose = purpose;
            PurposeExtra = purposeObject == null ? 0 : purposeObject.Uri.Value;
        }

        #endregion

        #region running

        /// <summary>
        /// Runs the search: every stored object of the type that the search (every one, when
        /// there are only filters) and the filters pick, sorted, cut to LimitOnRowsReturned.
        /// </summary>
        internal List<TrimMainObject> Results()
        {
            if (_stack.Count == 0 && _filters.Count == 0)
                return new List<TrimMainObject>();
            var search = _stack.Count == 0 ? (o => true) : SearchParser.Compile(_stack);
            var filter = _filters.Count == 0 ? (o => true) : SearchParser.Compile(_filters);
            IEnumerable<TrimMainObject> found = Database.Store.All(TrimType, Database).Where(o => search(o) && filter(o));
            if (_sort.Count > 0)
            {
                IOrderedEnumerable<TrimMainObject> ordered = null;
                foreach (var item in _sort)
                {
                    var info = item.Key;
                    Func<TrimMainObject, object> key = o => sortKey(info.ValueOf(o));
                    if (ordered == null)
                        ordered = item.Value ? found.OrderByDescending(key, SortComparer.Instance) : found.OrderBy(key, SortComparer.Instance);
                    else
                        ordered = item.Value ? ordered.ThenByDescending(key, SortComparer.Instance) : ordered.ThenBy(key, SortComparer.Instance);
                }
                found = ordered.ThenBy(o => o.Uri.Value);
            }
            var list = found.ToList();
            if (LimitOnRowsReturned > 0 && list.Count > LimitOnRowsReturned)
                list.RemoveRange((int)LimitOnRowsReturned, list.Count - (int)LimitOnRowsReturned);
            return list;
        }

        static object sortKey(object value)
        {
            if (value is TrimObject) return ((TrimObject)value).NameString;
            if (value is TrimCurrency) return ((TrimCurrency)value).Value;
            if (value is TrimURI) return ((TrimURI)value).Value;
            return value;
        }

        class SortComparer : IComparer<object>
        {
            internal static readonly SortComparer Instance = new SortComparer();

            public int Compare(object a, object b)
            {
                if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
                if (a is string && b is string) return string.Compare((string)a, (string)b, StringComparison.OrdinalIgnoreCase);
                if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
                if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                {
                    try { return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture)); }
                    catch (Exception) { }
                }
                return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>The results from SkipCount on.</summary>
        public TrimObjectListEnumerator GetEnumerator() => new TrimObjectListEnumerator(Results().Skip((int)Math.Max(0, SkipCount)).ToList());

        IEnumerator<TrimMainObject> IEnumerable<TrimMainObject>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The Uris of at most maxCount results.</summary>
        public long[] GetResultAsUriArray(int maxCount) => Results().Take(Math.Max(0, maxCount)).Select(o => o.Uri.Value).ToArray();

        public TrimURIList GetResultAsUriArray() => new TrimURIList(Results().Select(o => o.Uri));

        public long Count => Results().Count;
        public long FastCount => Count;
        public long MinimumCount => Count;

        /// <summary>e.g. "3 Records".</summary>
        public string CountStringEx
        {
            get
            {
                var count = Count;
                return count + " " + (count == 1 ? new ObjectDef(TrimType, Database).Caption : ObjectDef.PluralCaptionOf(TrimType));
            }
        }

        /// <summary>e.g. "Records - title:abc".</summary>
        public string Title
        {
            get
            {
                var text = SearchString;
                return ObjectDef.PluralCaptionOf(TrimType) + (text.Length == 0 ? "" : " - " + text);
            }
        }

        /// <summary>The words text clauses look for, to highlight in results.</summary>
        public string HitHighlightString =>
            string.Join(" ", _stack.OfType<TrimSearchClause>()
                .Where(c => !c.IsNegated && (c.Info.Kind == ClauseKind.Name || c.Info.Format == PropertyFormats.String || c.Info.Format == PropertyFormats.Text))
                .Select(c => c.CriteriaString).Where(s => s.Length > 0));

        /// <summary>Streams the results as JSON, with the listed properties and fields.</summary>
        public TrimSearchDataStream GetDataStream(PropertyOrFieldDefList properties) => new TrimSearchDataStream(this, properties);

        #endregion

        #region XML

        /// <summary>The search as XML: its type, search, filter and sort strings.</summary>
        public string SearchAsXML =>
            new XDocument(new XElement("TrimSearch",
                new XAttribute("ObjectType", TrimType.ToString()),
                new XElement("SearchString", SearchString),
                new XElement("FilterString", FilterString),
                new XElement("SortString", SortString))).ToString();

        internal static TrimMainObjectSearch FromXml(Database database, string xml, BaseObjectTypes fallbackType)
        {
            var type = fallbackType;
            if (string.IsNullOrWhiteSpace(xml))
                return new TrimMainObjectSearch(database, type);
            var root = XDocument.Parse(xml).Root;
            BaseObjectTypes parsed;
            if (root.Attribute("ObjectType") != null && System.Enum.TryParse(root.Attribute("ObjectType").Value, out parsed))
                type = parsed;
            var search = new TrimMainObjectSearch(database, type);
            var error = search.SetSearchString((string)root.Element("SearchString") ?? string.Empty);
            if (error.Bad)
                throw error;
            search.SetFilterString((string)root.Element("FilterString") ?? string.Empty);
            search.SetSortString((string)root.Element("SortString") ?? string.Empty);
            return search;
        }

        /// <summary>
        /// The search a holder (a saved search, a history entry) keeps in its bag under XmlKey; the
        /// holder's ObjectType (or Unknown) when it keeps none.
        /// </summary>
        internal static TrimMainObjectSearch LoadFrom(TrimPropertySet holder, Database database)
        {
            object xml;
            holder.Named.TryGetValue(XmlKey, out xml);
            var type = BaseObjectTypes.Unknown;
            var member = holder.GetType().GetProperty("ObjectType");
            if (member != null && member.PropertyType == typeof(BaseObjectTypes))
                type = (BaseObjectTypes)member.GetValue(holder, null);
            return FromXml(database, xml as string, type);
        }

        /// <summary>Keeps this search in a holder's bag (see LoadFrom).</summary>
        internal void SaveTo(TrimPropertySet holder) => holder.Named[XmlKey] = SearchAsXML;

        void copyFrom(TrimMainObjectSearch other)
        {
            TrimType = other.TrimType;
            _stack = other._stack;
            _filters = other._filters;
            _sort.Clear();
            _sort.AddRange(other._sort);
        }

        /// <summary>Writes a reference file for the search (its XML) to the path and returns the path.</summary>
        public string MakeReference(string fileName)
        {
            var dir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(fileName, SearchAsXML, Encoding.UTF8);
            return fileName;
        }

        #endregion

        public override string ToString() => Title;
    }

    /// <summary>Enumerates search results; HasMore tells whether the last MoveNext found one.</summary>
    public class TrimObjectListEnumerator : IEnumerator<TrimMainObject>
    {
        readonly List<TrimMainObject> _items;
        int _index = -1;

        internal TrimObjectListEnumerator(List<TrimMainObject> items)
        {
            _items = items;
        }

        public TrimMainObject Current => _index >= 0 && _index < _items.Count ? _items[_index] : null;
        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (_index < _items.Count)
                _index++;
            return _index < _items.Count;
        }

        /// <summary>True while the enumerator stands on a result (one not yet passed over).</summary>
        public bool HasMore => _index >= 0 && _index < _items.Count;

        public int Count => _items.Count;

        public void Reset() => _index = -1;

        public void Dispose() { }
    }

    /// <summary>One result of a data stream.</summary>
    public class TrimSearchDataStreamItem
    {
        readonly TrimMainObject _object;
        readonly PropertyOrFieldDefList _properties;
        readonly bool _loginIds;

        internal TrimSearchDataStreamItem(TrimMainObject obj, PropertyOrFieldDefList properties, bool loginIds)
        {
            _object = obj;
            _properties = properties;
            _loginIds = loginIds;
        }

        public TrimMainObject TrimObject => _object;

        /// <summary>
        /// {"TrimType":"Record","Uri":5,"&lt;Property&gt;":{"Value":...,"StringValue":"..."},...,
        /// "Fields":{"&lt;field&gt;":{"Value":...,"StringValue":"..."}}}
        /// </summary>
        public string GetAsJSONString()
        {
            var sb = new StringBuilder("{");
            sb.Append("\"TrimType\":").Append(Json.String(_object.TrimType.ToString()));
            sb.Append(",\"Uri\":").Append(_object.Uri.Value.ToString(CultureInfo.InvariantCulture));
            var fields = new List<string>();
            foreach (var def in _properties ?? new PropertyOrFieldDefList())
            {
                if (def.IsAProperty)
                {
                    if (def.PropertyId == PropertyIds.Uri)
                        continue;
                    var value = _object.GetProperty(def.PropertyId);
                    sb.Append(',').Append(Json.String(def.PropertyId.ToString())).Append(':').Append(Json.Property(value, _object.Database));
                }
                else if (def.Field.IsUsedFor(_object))
                {
                    var value = UserFieldStore.Get(_object, def.Field).Value;
                    fields.Add(Json.String(def.Field.SearchClauseName) + ":" + Json.Property(value, _object.Database));
                }
            }
            var location = _object as Location;
            if (_loginIds && location != null)
                sb.Append(",\"LocationLogsInAs\":").Append(Json.Property(location.LogsInAs, _object.Database));
            if (fields.Count > 0)
                sb.Append(",\"Fields\":{").Append(string.Join(",", fields)).Append('}');
            return sb.Append('}').ToString();
        }

        static class Json
        {
            internal static string String(string text)
            {
                if (text == null)
                    return "null";
                var sb = new StringBuilder("\"");
                foreach (var c in text)
                {
                    switch (c)
                    {
                        case '"': sb.Append("\\\""); break;
                        case '\\': sb.Append("\\\\"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        default:
                            if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                            else sb.Append(c);
                            break;
                    }
                }
                return sb.Append('"').ToString();
            }

            static string raw(object value)
            {
                if (value == null) return "null";
                if (value is bool) return (bool)value ? "true" : "false";
                if (value is TrimMainObject)
                {
                    var obj = (TrimMainObject)value;
                    return "{\"TrimType\":" + String(obj.TrimType.ToString()) + ",\"Uri\":" + obj.Uri.Value.ToString(CultureInfo.InvariantCulture)
                        + ",\"NameString\":" + String(obj.NameString) + "}";
                }
                if (value is TrimDateTime)
                {
                    var date = (TrimDateTime)value;
                    return date.IsClear ? "null" : String(date.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                }
                if (value is System.Enum) return String(value.ToString());
                if (value is TrimCurrency) return ((TrimCurrency)value).Value.ToString(CultureInfo.InvariantCulture);
                if (value is TrimURI) return ((TrimURI)value).Value.ToString(CultureInfo.InvariantCulture);
                if (value is string) return String((string)value);
                if (value is IConvertible)
                {
                    try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture); }
                    catch (Exception) { }
                }
                return String(value.ToString());
            }

            internal static string Property(object value, Database database) =>
                "{\"Value\":" + raw(value) + ",\"StringValue\":" + String(PropertyCatalog.AsString(value, database)) + "}";
        }
    }

    /// <summary>
    /// A search's results read a buffer at a time as JSON items; HasMoreItems tells whether any
    /// result is left after the last one read.
    /// </summary>
    public class TrimSearchDataStream
    {
        readonly TrimMainObjectSearch _search;
        readonly PropertyOrFieldDefList _properties;
        List<TrimMainObject> _results;
        int _index = -1;

        internal TrimSearchDataStream(TrimMainObjectSearch search, PropertyOrFieldDefList properties)
        {
            _search = search;
            _properties = properties;
        }

        public int BufferSize { get; private set; } = 100;

        public void SetBufferSize(int size) { BufferSize = Math.Max(1, size); }

        /// <summary>Adds each location's login to its item.</summary>
        public bool RetrieveLoginIdForLocations { get; set; }

        List<TrimMainObject> results => _results ?? (_results = _search.Results().Skip((int)Math.Max(0, _search.SkipCount)).ToList());

        public bool MoveNext()
        {
            if (_index < results.Count)
                _index++;
            return _index < results.Count;
        }

        public TrimSearchDataStreamItem Current() =>
            _index >= 0 && _index < results.Count ? new TrimSearchDataStreamItem(results[_index], _properties, RetrieveLoginIdForLocations) : null;

        public bool HasMoreItems => _index + 1 < results.Count;

        /// <summary>Lets the results go.</summary>
        public void Release()
        {
            _results = new List<TrimMainObject>();
            _index = -1;
        }
    }
}
