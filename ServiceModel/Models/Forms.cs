using System.Runtime.Serialization;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>A data-entry form of an object type: its pages and their items, with the current values.</summary>
    [DataContract]
    public class DataEntryForm
    {
        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public bool SupportsElectronicDocs { get; set; }

        [DataMember]
        public SDK.TitlingMethods TitlingMethod { get; set; }

        [DataMember]
        public Page[] Pages { get; set; }
    }

    /// <summary>One page of a data-entry form.</summary>
    [DataContract]
    public class Page
    {
        [DataMember]
        public SDK.DataEntryPageType Type { get; set; }

        /// <summary>The child object type of a child page.</summary>
        [DataMember]
        public BaseObjectTypes ChildType { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public bool CaptionsAbove { get; set; }

        [DataMember]
        public bool HighlightMandatory { get; set; }

        [DataMember]
        public bool Mandatory { get; set; }

        [DataMember]
        public int NotesStyle { get; set; }

        [DataMember]
        public PageItem[] PageItems { get; set; }
    }

    /// <summary>An item of a form page: "Line", "Tab", or a property or field (the subclasses).</summary>
    [DataContract]
    public class PageItem
    {
        [DataMember]
        public string Type { get; set; }
    }

    /// <summary>A page item that edits a property or a field.</summary>
    [DataContract]
    public class PageItemPropertyAndFieldBase : PageItem
    {
        /// <summary>The property's name, or the field's search-clause name.</summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public object Value { get; set; }

        /// <summary>A value with no plain form (an access control list, a security profile).</summary>
        [DataMember]
        public object CustomValue { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public PropertyOrFieldFormat Format { get; set; }

        [DataMember]
        public BaseObjectTypes ObjectType { get; set; }

        [DataMember]
        public string CurrencySymbol { get; set; }

        [DataMember]
        public bool Readonly { get; set; }

        [DataMember]
        public bool Mandatory { get; set; }

        [DataMember]
        public bool MandatoryTime { get; set; }

        [DataMember]
        public bool FullWidth { get; set; }

        [DataMember]
        public bool MultiLine { get; set; }

        [DataMember]
        public bool WarnWhenBlank { get; set; }

        [DataMember]
        public int CharacterLimit { get; set; }

        [DataMember]
        public int UserCharacterLimit { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int EditPurpose { get; set; }

        [DataMember]
        public long EditPurposeExtra { get; set; }

        /// <summary>The property whose value enables this item, and that value.</summary>
        [DataMember]
        public SDK.PropertyIds EnablingPageItem { get; set; }

        [DataMember]
        public string EnablingPageItemValue { get; set; }
    }

    /// <summary>A page item that edits a property.</summary>
    [DataContract]
    public class PageItemProperty : PageItemPropertyAndFieldBase
    {
        [DataMember]
        public AllEnumerations EnumName { get; set; }

        [DataMember]
        public FormEnumItem[] EnumItems { get; set; }
    }

    /// <summary>A page item that edits a user-defined field.</summary>
    [DataContract]
    public class PageItemField : PageItemPropertyAndFieldBase
    {
        [DataMember]
        public long Uri { get; set; }

        [DataMember]
        public long LookupSetUri { get; set; }

        [DataMember]
        public string LookupSetName { get; set; }

        [DataMember]
        public string[] LookupValues { get; set; }
    }

    /// <summary>A search form: pages of search methods, each item a search clause or a field.</summary>
    [DataContract]
    public class MultiFieldSearchForm
    {
        [DataMember]
        public SearchPage[] Pages { get; set; }
    }

    [DataContract]
    public class SearchPage
    {
        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public SearchPageItem[] PageItems { get; set; }
    }

    /// <summary>One search method of a search form page ("Property" for a clause, "Field" for a field).</summary>
    [DataContract]
    public class SearchPageItem
    {
        [DataMember]
        public string Type { get; set; }

        /// <summary>The search clause id, or the field's Uri.</summary>
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string ClauseName { get; set; }

        [DataMember]
        public SDK.PropertyOrFieldFormat Format { get; set; }

        [DataMember]
        public BaseObjectTypes ObjectType { get; set; }

        [DataMember]
        public AllEnumerations EnumName { get; set; }

        [DataMember]
        public FormEnumItem[] EnumItems { get; set; }

        [DataMember]
        public long LookupSetUri { get; set; }

        [DataMember]
        public string[] LookupValues { get; set; }
    }
}
