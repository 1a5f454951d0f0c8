using System.Runtime.Serialization;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>A request the route defaults can be copied onto (see RouteDefaultsAttribute).</summary>
    public interface ISDKObjectRequest
    {
    }

    /// <summary>A request that posts an object to the service (a main object create or update).</summary>
    public interface IServiceRequest
    {
    }

    /// <summary>A response that an HTML client may be redirected away from after a post (see RedirectPostResponseAttribute).</summary>
    public interface IRedirectableResponse
    {
    }

    /// <summary>The part of a request that says which object type it is for and which properties to return.</summary>
    public interface IBaseMainObjectRequest
    {
        BaseObjectTypes TrimType { get; set; }

        /// <summary>The properties to return, by name.</summary>
        List<string> Properties { get; set; }

        /// <summary>Named sets of properties to return.</summary>
        List<string> PropertySets { get; set; }
    }

    /// <summary>A request whose response holds main objects, with the shape of those objects.</summary>
    public interface IMainObjectRequest : IBaseMainObjectRequest, ISDKObjectRequest
    {
        /// <summary>The properties to return for the objects that properties of the result refer to.</summary>
        List<string> DescendantProperties { get; set; }

        PropertyType? PropertyValue { get; set; }

        StringDisplayType? StringDisplayType { get; set; }

        bool IncludePropertyDefs { get; set; }

        /// <summary>Parameters of custom properties, keyed "PropertyName_param".</summary>
        Dictionary<string, string> CustomFieldParameters { get; set; }

        /// <summary>Makes Properties an empty list when the request gave none.</summary>
        void InitProperties();
    }

    /// <summary>
    /// A request for an action on one main object: the object is named by TrimType and Id (the
    /// route "/&lt;TrimType&gt;/{Id}/&lt;Action&gt;"), or handed over with setMainObject when the
    /// action runs after an update of that object.
    /// </summary>
    public interface IMainObjectActionRequest
    {
        BaseObjectTypes TrimType { get; set; }

        /// <summary>The Uri (or other id) of the object, as given in the path.</summary>
        string Id { get; set; }

        void setMainObject(SDK.TrimObject mainObject);

        /// <summary>The object handed over with setMainObject, or null.</summary>
        SDK.TrimObject getMainObject();
    }

    /// <summary>A close or reopen of a record that can log its results.</summary>
    public interface ICloseOrReopen
    {
        /// <summary>Write the results to a log and send its text back.</summary>
        bool LogResults { get; set; }

        void SetLogMessage(string message);
    }

    /// <summary>A member of a posted list that can ask to be taken off the list.</summary>
    public interface IRemoveAble
    {
        bool? Remove { get; set; }
    }

    /// <summary>A search request: which objects, which page, sorted and filtered how.</summary>
    public interface ITrimSearch : IMainObjectRequest
    {
        /// <summary>The Uri of a saved search to run instead of a query.</summary>
        long? FromSearch { get; set; }

        string Filter { get; set; }

        string[] sortBy { get; set; }

        int pageSize { get; set; }

        /// <summary>The first result to return, counting from 1.</summary>
        int start { get; set; }

        bool HideCustomRecordTypes { get; set; }

        /// <summary>Search options, each "Name=Value".</summary>
        string[] Options { get; set; }

        int? purpose { get; set; }

        long? purposeExtra { get; set; }

        /// <summary>Set the search's filters and sorting to the user's defaults.</summary>
        bool ApplyDefaults { get; set; }

        bool SetOptionsToDefault { get; set; }

        bool? ResultsOnly { get; set; }

        bool? CountResults { get; set; }
    }

    /// <summary>A search given as a query string.</summary>
    public interface ITrimQuerySearch
    {
        string q { get; set; }
    }

    /// <summary>
    /// A set of user options, kept for the user or as the global setting. A class, since the
    /// options updater takes it as the PropertySet it updates.
    /// </summary>
    [DataContract]
    public abstract class IUserOptions : PropertySet
    {
        [DataMember]
        public bool LoadFromGlobalSetting { get; set; }

        [DataMember]
        public bool SaveAsGlobalSetting { get; set; }
    }
}
