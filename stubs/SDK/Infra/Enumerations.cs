// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// The SDK's enumerations, each named after the SDK enum type it describes (callers look the
    /// type up by that name); None describes none.
    /// </summary>
    public enum AllEnumerations
    {
        None = 0,
        AccessControlReferenceStyle = 1,
        AccessControlSettings = 2,
        AddressTypes = 3,
        BaseObjectTypes = 4,
        CheckinPlaceTypes = 5,
        CommandIds = 6,
        CommunicatorType = 7,
        ComparisonType = 8,
        ContactType = 9,
        DataEntryPageType = 10,
        DisposalType = 11,
        DocumentReviewStates = 12,
        Events = 13,
        GenericPermissions = 14,
        LocationType = 15,
        MethodOfDisposal = 16,
        NotesUpdateType = 17,
        ObjectFunction = 18,
        ProductFeatures = 19,
        PropertyFormats = 20,
        RecLocSubTypes = 21,
        RecordFunction = 22,
        RecordLocationType = 23,
        RequestPriority = 24,
        RequestTypes = 25,
        SearchClauseIds = 26,
        SnapAddressType = 27,
        TitlingMethods = 28,
        TrayType = 29,
        UseStoreType = 30,
        UserFieldFormats = 31,
        UserOptionSetIds = 32,
        UserPermissions = 33,
        ArchiveEventOccurrenceType = 34,
        AssigneeOption = 35,
        BulkLoaderCopyMode = 36,
        ClientMatterInterestTypes = 37,
        ClientMatterPartyType = 38,
        ClientMatterRoleType = 39,
        ConsignmentApprovalStatus = 40,
        ConsignmentRejectionStatus = 41,
        EditFormStyle = 42,
        EmailAddressType = 43,
        FavoriteType = 44,
        FrequencyType = 45,
        InsertPos = 46,
        KeywordRelationshipType = 47,
        LicenseTypes = 48,
        LocRelationshipType = 49,
        OriginType = 50,
        PopupIds = 51,
        RecordRelationshipType = 52,
        RenditionType = 53,
        StoreType = 54,
        StringDisplayType = 55,
        TrimErrorLevel = 56,
        TrimIcons = 57,
        TrimSearchOperatorType = 58,
    }

    /// <summary>The items of one SDK enumeration.</summary>
    public class Enum
    {
        readonly Type _type;

        public Enum(AllEnumerations enumType) : this(enumType, null) { }

        public Enum(AllEnumerations enumType, Database database)
        {
            EnumType = enumType;
            Database = database;
            _type = TypeOf(enumType);
        }

        public AllEnumerations EnumType { get; }
        public Database Database { get; }

        /// <summary>The SDK enum type an enumeration names, or null.</summary>
        internal static Type TypeOf(AllEnumerations enumType)
        {
            var type = typeof(AllEnumerations).Assembly.GetType(typeof(AllEnumerations).Namespace + "." + enumType);
            return type != null && type.IsEnum ? type : null;
        }

        /// <summary>One item per distinct value, in value order.</summary>
        public EnumItem[] GetItemArray()
        {
            if (_type == null)
                return new EnumItem[0];
            return System.Enum.GetValues(_type).Cast<object>().Select(v => Convert.ToInt32(v))
                .Distinct().OrderBy(v => v).Select(v => new EnumItem(EnumType, v, Database)).ToArray();
        }

        /// <summary>
        /// The items, only those with the given values when values are given. There are no custom
        /// values here, so excludeUneditedCustomValues changes nothing.
        /// </summary>
        public EnumItem[] GetItemArray(IEnumerable<int> values, bool excludeUneditedCustomValues)
        {
            var items = GetItemArray();
            return values == null ? items : items.Where(i => values.Contains(i.Value)).ToArray();
        }

        public override string ToString() => EnumType.ToString();
    }

    /// <summary>One value of an SDK enumeration.</summary>
    public class EnumItem
    {
        public EnumItem(AllEnumerations enumType, int value) : this(enumType, value, null) { }

        public EnumItem(AllEnumerations enumType, int value, Database database)
        {
            EnumType = enumType;
            Value = value;
            var type = Enum.TypeOf(enumType);
            Name = type == null ? null : System.Enum.GetName(type, System.Enum.ToObject(type, value));
            IsValid = Name != null;
            if (Name == null)
                Name = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public AllEnumerations EnumType { get; }
        public int Value { get; }
        public string Name { get; }
        /// <summary>The name in words, e.g. "UpdateProperties" is "Update Properties".</summary>
        public string Caption => PropertyCatalog.caption(Name);
        public bool IsValid { get; }
        public bool HasBeenCustomised => false;
        public bool IsACustomValue => false;
        public TrimIcon Icon => new TrimIcon(TrimIcons.Generic);

        public override string ToString() => Caption;
    }
}
