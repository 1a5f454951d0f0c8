using System.Collections.Generic;
using System.Runtime.Serialization;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The definition of a property or user-defined field, as a client shows it.</summary>
    [DataContract]
    public class PropertyOrFieldDef
    {
        /// <summary>The property's name, or the field's search-clause name.</summary>
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public PropertyOrFieldFormat Format { get; set; }

        [DataMember]
        public BaseObjectTypes ObjectType { get; set; }
    }

    /// <summary>A list of property and field definitions.</summary>
    public class PropertyOrFieldDefList : List<PropertyOrFieldDef>
    {
        public PropertyOrFieldDefList() { }

        public PropertyOrFieldDefList(IEnumerable<PropertyOrFieldDef> defs) : base(defs) { }
    }

    /// <summary>The property and field definitions of a response, by object type.</summary>
    public class PropertiesDictionary : Dictionary<BaseObjectTypes, PropertyOrFieldDefList> { }

    /// <summary>Extra purpose enums of an object type, by purpose value name.</summary>
    public class AllEnumByKeyDictionary : Dictionary<string, SDK.AllEnumerations> { }

    /// <summary>Extra purpose object types of an object type, by purpose value name.</summary>
    public class BaseObjectTypeByKeyDictionary : Dictionary<string, BaseObjectTypes> { }

    /// <summary>What the records server says about an object type.</summary>
    [DataContract]
    public class ObjectDef
    {
        [DataMember]
        public BaseObjectTypes Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Abbreviation { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string CaptionPlural { get; set; }

        [DataMember]
        public SDK.TrimIcon Icon { get; set; }

        [DataMember]
        public bool AvailableOffline { get; set; }

        [DataMember]
        public bool IsChild { get; set; }

        [DataMember]
        public bool InXMLSchema { get; set; }

        [DataMember]
        public bool HasAudit { get; set; }

        [DataMember]
        public bool HasBarcode { get; set; }

        [DataMember]
        public bool HasContextMenu { get; set; }

        [DataMember]
        public bool HasCopiedSecurity { get; set; }

        [DataMember]
        public bool HasFavorites { get; set; }

        [DataMember]
        public bool HasHierarchy { get; set; }

        [DataMember]
        public bool HasLabels { get; set; }

        [DataMember]
        public bool HasNotes { get; set; }

        [DataMember]
        public bool HasPrimaryACL { get; set; }

        [DataMember]
        public bool HasCopiedACL { get; set; }

        [DataMember]
        public bool HasSecurity { get; set; }

        [DataMember]
        public bool HasUserFields { get; set; }

        [DataMember]
        public bool HasValidDateRange { get; set; }

        [DataMember]
        public SDK.SearchClauseIds HierarchySearchClauseId { get; set; }

        [DataMember]
        public SDK.SearchClauseIds PrefixSearchClauseId { get; set; }

        [DataMember]
        public SDK.PropertyIds NamePropertyId { get; set; }

        [DataMember]
        public SDK.PropertyIds NotesPropertyId { get; set; }

        [DataMember]
        public SDK.PropertyIds PrefixPropertyId { get; set; }

        [DataMember]
        public SDK.PropertyIds ToolTipPropertyId { get; set; }

        [DataMember]
        public SDK.AllEnumerations PurposeEnum { get; set; }

        [DataMember]
        public SDK.AllEnumerations PrimaryACLEnum { get; set; }

        [DataMember]
        public SDK.AllEnumerations CopiedACLEnum { get; set; }

        /// <summary>The purpose values that take an extra parameter.</summary>
        [DataMember]
        public string[] HaveExtraPurposeParamater { get; set; }

        [DataMember]
        public AllEnumByKeyDictionary ExtraPurposeEnums { get; set; }

        [DataMember]
        public BaseObjectTypeByKeyDictionary ExtraPurposeObjectTypes { get; set; }

        [DataMember]
        public DataEntryForm[] DataEntryFormDefinition { get; set; }

        [DataMember]
        public MultiFieldSearchForm DefaultSearchFormDefinition { get; set; }
    }

    /// <summary>One value of an enumeration.</summary>
    [DataContract]
    public class EnumItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Value { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public bool HasBeenCustomised { get; set; }

        [DataMember]
        public bool IsACustomValue { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public SDK.TrimIcon Icon { get; set; }
    }

    /// <summary>The values of one enumeration.</summary>
    public class EnumItemList : List<EnumItem>
    {
        public EnumItemList() { }

        public EnumItemList(IEnumerable<EnumItem> items) : base(items) { }
    }

    /// <summary>The values of several enumerations, by enumeration (by the model's or the SDK's enumeration id, which share their numbers).</summary>
    public class EnumItemDetailDictionary : Dictionary<AllEnumerations, EnumItemList>
    {
        public EnumItemList this[SDK.AllEnumerations enumType]
        {
            get { return this[(AllEnumerations)enumType]; }
            set { this[(AllEnumerations)enumType] = value; }
        }
    }

    /// <summary>An enumeration value as a data-entry form offers it.</summary>
    [DataContract]
    public class FormEnumItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Caption { get; set; }
    }

    /// <summary>Message texts by message id.</summary>
    public class MessagesDictionary : Dictionary<string, string> { }

    /// <summary>A search clause the records server offers for an object type.</summary>
    [DataContract]
    public class SearchClauseDef
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string ToolTip { get; set; }

        [DataMember]
        public string SortToolTip { get; set; }

        [DataMember]
        public string ParametersTooltip { get; set; }

        [DataMember]
        public bool CanSort { get; set; }

        [DataMember]
        public bool IsBlocked { get; set; }

        [DataMember]
        public BaseObjectTypes ObjectTypeParameter { get; set; }

        [DataMember]
        public SDK.AllEnumerations EnumTypeParameter { get; set; }
    }

    /// <summary>A search method: a search clause, or a user-defined field searched by.</summary>
    [DataContract]
    public class SearchClauseOrFieldDef
    {
        [DataMember]
        public string ClauseName { get; set; }

        /// <summary>The search clause id's name, for a clause.</summary>
        [DataMember]
        public string ClauseId { get; set; }

        [DataMember]
        public SearchClauseDef ClauseDef { get; set; }

        /// <summary>The field, for a field search.</summary>
        [DataMember]
        public FieldDefinitionRef Field { get; set; }

        [DataMember]
        public long FieldUri { get; set; }

        [DataMember]
        public bool IsFavorite { get; set; }

        [DataMember]
        public bool IsRecent { get; set; }
    }

    /// <summary>Search methods by object type.</summary>
    public class ClausesDictionary : Dictionary<BaseObjectTypes, List<SearchClauseOrFieldDef>> { }

    /// <summary>A menu entry.</summary>
    [DataContract]
    public class MenuItem
    {
        [DataMember]
        public MenuItemTypes MenuItemType { get; set; }
    }

    /// <summary>A command a client can run on objects of a type.</summary>
    [DataContract]
    public class CommandDef : MenuItem
    {
        [DataMember]
        public CommandIds CommandId { get; set; }

        [DataMember]
        public string MenuEntryString { get; set; }

        [DataMember]
        public string Tooltip { get; set; }

        [DataMember]
        public string StatusBarMessage { get; set; }
    }

    /// <summary>A menu of entries: a stock popup by PopupId, or a custom one.</summary>
    [DataContract]
    public class MenuPopup : MenuItem
    {
        [DataMember]
        public SDK.PopupIds PopupId { get; set; }

        [DataMember]
        public string CustomPopupId { get; set; }

        [DataMember]
        public string MenuText { get; set; }

        [DataMember]
        public int ItemCount { get; set; }

        [DataMember]
        public MenuItem[] Items { get; set; }
    }

    /// <summary>A line between menu entries.</summary>
    [DataContract]
    public class MenuSeparator : MenuItem { }
}
