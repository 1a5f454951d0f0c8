using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// An object whose properties the service writes into a records-server object: its values are
    /// read through reflection, unwrapped from their property wrappers.
    /// </summary>
    public abstract class PropertySet
    {
        /// <summary>The value the property holds, as sent (a wrapper, a reference, a list ...).</summary>
        public object GetPropertyOrField(PropertyInfo propertyInfo)
        {
            return propertyInfo.GetValue(this, null);
        }

        /// <summary>The plain value of the property: wrappers give their raw value.</summary>
        public object GetPropertyOrFieldValue(PropertyInfo propertyInfo)
        {
            return extractActualValue(GetPropertyOrField(propertyInfo), propertyInfo.PropertyType);
        }

        /// <summary>
        /// Unwraps a value-typed or text property (TrimProperty, TrimStringProperty) into its raw
        /// value; references, dates, lists and plain values are returned as they are.
        /// </summary>
        public object extractActualValue(object value, Type type)
        {
            if (value == null)
                return null;
            var simple = value as ISimpleObjectProperty;
            if (simple != null && typeof(ISimpleObjectProperty).IsAssignableFrom(type ?? value.GetType()))
                return simple.AsObject();
            if (simple != null && type == typeof(object))
                return simple.AsObject();
            return value;
        }

        /// <summary>
        /// The plain value of the property with this name (the .NET name or its data-member name,
        /// ignoring case), or null when this type has no such property.
        /// </summary>
        public object GetPropertyValue(string name)
        {
            foreach (var prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
                    continue;
                var dataMember = prop.GetCustomAttributes(typeof(DataMemberAttribute), true).FirstOrDefault() as DataMemberAttribute;
                if (string.Equals(prop.Name, name, StringComparison.OrdinalIgnoreCase)
                    || (dataMember != null && string.Equals(dataMember.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return GetPropertyOrFieldValue(prop);
            }
            return null;
        }
    }

    /// <summary>The common part of the model's objects: type and Uri, user-defined fields, and the actions to run on the object after an update.</summary>
    [DataContract]
    public class TrimObject : PropertySet, ITrimObject
    {
        public TrimObject() { }

        public TrimObject(BaseObjectTypes trimType) { TrimType = trimType; }

        [DataMember]
        public virtual BaseObjectTypes TrimType { get; set; }

        /// <summary>0 for an object to be made.</summary>
        [DataMember(Name = "Uri")]
        public long Uri { get; set; }

        /// <summary>User-defined field values, by field name.</summary>
        [DataMember]
        public FieldDictionary Fields { get; set; }

        /// <summary>The action requests set on the object's action properties, run after it is saved.</summary>
        public List<IMainObjectActionRequest> ActionsToCall { get; set; }
    }

    /// <summary>What a converted object offers the converter: its identity and its user-defined fields.</summary>
    public interface ITrimObject
    {
        long Uri { get; set; }

        BaseObjectTypes TrimType { get; }

        FieldDictionary Fields { get; set; }
    }

    /// <summary>The search part of a batch update: the objects a saved search, a query and a filter find.</summary>
    [DataContract]
    public class TrimMainObjectQuery
    {
        [DataMember]
        public long fromSearch { get; set; }

        [DataMember]
        public string q { get; set; }

        [DataMember]
        public string filter { get; set; }
    }

    /// <summary>
    /// A main object of the records server as the service sends and receives it. Posted to the
    /// service it is also the request that creates or updates that object (or every object of Q).
    /// </summary>
    [DataContract]
    public class TrimMainObject : TrimObject, IMainObjectRequest, IServiceRequest
    {
        TrimMainObjectSearch _searchRequest;

        public TrimMainObject() { }

        public TrimMainObject(BaseObjectTypes trimType) : base(trimType) { }

        [DataMember]
        public string NameString { get; set; }

        // Values the service's custom properties give and take, for the objects they apply to.

        [DataMember]
        public TrimIcon Icon { get; set; }

        [DataMember]
        public string ToolTip { get; set; }

        [DataMember]
        public string URN { get; set; }

        /// <summary>How posted Notes are combined with the existing notes.</summary>
        [DataMember]
        public NotesUpdateType? NotesUpdateType { get; set; }

        [DataMember]
        public bool? CanAddToNotes { get; set; }

        [DataMember]
        public bool? CanModifyExistingNotes { get; set; }

        [DataMember]
        public BooleanWithReason IsDeleteOk { get; set; }

        [DataMember]
        public bool? IsInFavorites { get; set; }

        [DataMember]
        public bool? PossiblyHasSubordinates { get; set; }

        [DataMember]
        public CommandIds[] EnabledCommandIds { get; set; }

        [DataMember]
        public MenuPopup WebMenu { get; set; }

        [DataMember]
        public TrimAccessControlList AccessControlList { get; set; }

        [DataMember]
        public string[] AllowedAccessControls { get; set; }

        [DataMember]
        public TrimSecurityProfile SecurityProfile { get; set; }

        [DataMember]
        public DataEntryForm DataEntryFormDefinition { get; set; }

        /// <summary>When set, the object is updated in every object the search finds instead of by Uri.</summary>
        [DataMember]
        public TrimMainObjectQuery Q { get; set; }

        [DataMember]
        public bool? EnsureCachedItemIsCurrent { get; set; }

        [DataMember]
        public bool? IgnoreIrrelevantFields { get; set; }

        /// <summary>The last-updated date the client read; an older one than the stored object refuses the update.</summary>
        [DataMember]
        public TrimDateTime DateLastUpdated { get; set; }

        [DataMember]
        public bool? FailOnWarnings { get; set; }

        [DataMember]
        public bool? ByPassSave { get; set; }

        /// <summary>Check the update without saving it.</summary>
        [DataMember]
        public bool? Validate { get; set; }

        // The properties of the response to the update.
        [DataMember]
        public List<string> Properties { get; set; }

        [DataMember]
        public List<string> PropertySets { get; set; }

        [DataMember]
        public List<string> DescendantProperties { get; set; }

        [DataMember]
        public PropertyType? PropertyValue { get; set; }

        [DataMember]
        public StringDisplayType? StringDisplayType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IncludePropertyDefs { get; set; }

        [DataMember]
        public Dictionary<string, string> CustomFieldParameters { get; set; }

        /// <summary>The search that shapes the response of an update, made from this request on first use.</summary>
        public TrimMainObjectSearch SearchRequest
        {
            get
            {
                if (_searchRequest == null)
                    _searchRequest = new TrimMainObjectSearch { TrimType = TrimType };
                return _searchRequest;
            }
            set { _searchRequest = value; }
        }

        public void InitProperties()
        {
            if (Properties == null)
                Properties = new List<string>();
        }

        /// <summary>True when the update applies to the objects of a search rather than to one object.</summary>
        public bool IsBatch()
        {
            return Q != null && (Q.fromSearch > 0 || !string.IsNullOrEmpty(Q.q));
        }

        public bool IsForValidation()
        {
            return Validate == true;
        }
    }

    /// <summary>An object that belongs to a main object's child list (an activity's results, a record's keywords ...).</summary>
    [DataContract]
    public class TrimChildObject : TrimObject
    {
        public TrimChildObject() { }

        public TrimChildObject(BaseObjectTypes trimType) : base(trimType) { }

        /// <summary>Set on a posted child to remove it from the list.</summary>
        [DataMember]
        public bool Delete { get; set; }
    }
}
