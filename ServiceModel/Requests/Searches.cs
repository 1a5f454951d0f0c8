using System.Collections.Generic;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The part every search request has: which objects, which page, and the shape of the results.</summary>
    public abstract class BaseTrimSearch : ITrimSearch
    {
        protected BaseTrimSearch()
        {
            Properties = new List<string>();
        }

        public BaseObjectTypes TrimType { get; set; }

        public long? FromSearch { get; set; }

        public string Filter { get; set; }

        public string[] sortBy { get; set; }

        public int pageSize { get; set; }

        public int start { get; set; }

        public bool HideCustomRecordTypes { get; set; }

        public string[] Options { get; set; }

        public int? purpose { get; set; }

        public long? purposeExtra { get; set; }

        public bool ApplyDefaults { get; set; }

        public bool SetOptionsToDefault { get; set; }

        public bool? ResultsOnly { get; set; }

        public bool? CountResults { get; set; }

        public List<string> Properties { get; set; }

        public List<string> PropertySets { get; set; }

        public List<string> DescendantProperties { get; set; }

        public PropertyType? PropertyValue { get; set; }

        public StringDisplayType? StringDisplayType { get; set; }

        public bool IncludePropertyDefs { get; set; }

        public Dictionary<string, string> CustomFieldParameters { get; set; }

        public void InitProperties()
        {
            if (Properties == null)
                Properties = new List<string>();
        }
    }

    /// <summary>A search given as a query string (q); also the shape of the objects an update or an action returns.</summary>
    public class TrimMainObjectSearch : BaseTrimSearch, ITrimQuerySearch
    {
        public string q { get; set; }
    }

    /// <summary>A search posted with its query string.</summary>
    public class PostSearch : BaseTrimSearch, ITrimQuerySearch
    {
        public string q { get; set; }
    }

    /// <summary>A search given as the clauses of a search form, in the query string of the request.</summary>
    public class FormSearch : BaseTrimSearch
    {
    }

    /// <summary>A search given as a search stack (clauses and operators).</summary>
    public class TrimStackSearch : BaseTrimSearch
    {
        public TrimSearchStack SearchStack { get; set; }
    }

    /// <summary>A search whose results are streamed page by page.</summary>
    [ServiceStack.Route("/{TrimType}/Stream", "GET")]
    public class TrimStreamSearch : IBaseMainObjectRequest
    {
        public TrimStreamSearch()
        {
            Properties = new List<string>();
        }

        /// <summary>Names the stream, so later pages come from the same search.</summary>
        public string Id { get; set; }

        public BaseObjectTypes TrimType { get; set; }

        public string q { get; set; }

        public string Filter { get; set; }

        public string[] sortBy { get; set; }

        public long? FromSearch { get; set; }

        public bool ApplyDefaults { get; set; }

        public bool SetOptionsToDefault { get; set; }

        public int pageSize { get; set; }

        public int start { get; set; }

        public bool RetrieveLoginIdForLocations { get; set; }

        public List<string> Properties { get; set; }

        public List<string> PropertySets { get; set; }
    }

    /// <summary>One main object, by its type and its Uri (or other id, "me" for the current user's location).</summary>
    public class TrimMainObjectByUri : IMainObjectRequest
    {
        public BaseObjectTypes TrimType { get; set; }

        public string Id { get; set; }

        public List<string> Properties { get; set; }

        public List<string> PropertySets { get; set; }

        public List<string> DescendantProperties { get; set; }

        public PropertyType? PropertyValue { get; set; }

        public StringDisplayType? StringDisplayType { get; set; }

        public bool IncludePropertyDefs { get; set; }

        public Dictionary<string, string> CustomFieldParameters { get; set; }

        public void InitProperties()
        {
            if (Properties == null)
                Properties = new List<string>();
        }
    }
}
