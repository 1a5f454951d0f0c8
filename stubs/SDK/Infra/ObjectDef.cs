// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// What the server says about an object type, worked out from the SDK class of that type:
    /// its base class, the interfaces it implements and its members.
    /// </summary>
    public class ObjectDef
    {
        readonly Type _class;

        public ObjectDef(BaseObjectTypes id, Database database)
        {
            Id = id;
            Database = database;
            _class = PropertyCatalog.ClassOf(id);
        }

        public ObjectDef(BaseObjectTypes id) : this(id, null) { }

        public Database Database { get; }
        public BaseObjectTypes Id { get; }
        public string Name => Id.ToString();
        public string Caption => PropertyCatalog.caption(Name).Replace('_', ' ');
        public string CaptionPlural => plural(Caption);
        public string Abbreviation => Name.Length <= 3 ? Name.ToLowerInvariant() : Name.Substring(0, 3).ToLowerInvariant();
        public TrimIcon Icon => TrimIcon.For(Id);

        public bool IsMain => _class != null && typeof(TrimMainObject).IsAssignableFrom(_class);
        public bool IsChild => _class != null && typeof(TrimChildObject).IsAssignableFrom(_class);
        public bool InXMLSchema => IsMain || IsChild;
        public bool AvailableOffline => Id == BaseObjectTypes.Record;
        public bool HasAudit => IsMain;
        public bool HasContextMenu => IsMain;
        public bool HasBarcode => member("Barcode") != null;
        public bool HasNotes => implements("ITrimNotes");
        public bool HasLabels => implements("ITrimLabels");
        public bool HasFavorites => HasLabels;
        public bool HasPrimaryACL => implements("ITrimAccessControl");
        public bool HasCopiedACL => implements("ITrimAccessControlDefault");
        public bool HasSecurity => implements("ITrimSecurity");
        public bool HasCopiedSecurity => member("DefaultSecurityProfile") != null;
        public bool HasUserFields => implements("ITrimUserFields");
        public bool HasValidDateRange => implements("ITrimActiveDates");
        /// <summary>Objects that can sit inside another of their kind (a member of the class's own type).</summary>
        public bool HasHierarchy => _class != null && _class.GetProperties().Any(p => p.PropertyType == _class);

        public SearchClauseIds HierarchySearchClauseId => Id == BaseObjectTypes.Record ? SearchClauseIds.RecordContainer : SearchClauseIds.None;
        public SearchClauseIds PrefixSearchClauseId => Id == BaseObjectTypes.Record ? SearchClauseIds.RecordNumber : SearchClauseIds.None;

        public PropertyIds NamePropertyId => property(Name + "Title", Name + "Name", "Name");
        public PropertyIds NotesPropertyId => property(Name + "Notes", "Notes");
        public PropertyIds PrefixPropertyId => property(Name + "Number", "Number");
        public PropertyIds ToolTipPropertyId => property(Name + "Description", "Description");

        /// <summary>No type has search purposes here.</summary>
        public AllEnumerations PurposeEnum => AllEnumerations.None;
        public AllEnumerations PrimaryACLEnum => HasPrimaryACL ? TrimAccessControlList.FunctionEnumOf(Id) : AllEnumerations.None;
        public AllEnumerations CopiedACLEnum => HasCopiedACL ? AllEnumerations.RecordFunction : AllEnumerations.None;

        public bool HasExtraPurposeParameter(int purpose) => false;
        public BaseObjectTypes ExtraPurposeObjectType(int purpose) => BaseObjectTypes.None;
        public AllEnumerations ExtraPurposeEnum(int purpose) => AllEnumerations.None;

        bool implements(string interfaceName) => _class != null && _class.GetInterfaces().Any(i => i.Name == interfaceName);

        PropertyInfo member(string name) => _class?.GetProperty(name);

        /// <summary>The first of the names that is a property id of this type's class; Null when none is.</summary>
        PropertyIds property(params string[] names)
        {
            var own = new HashSet<PropertyIds>(PropertyCatalog.ForClass(_class));
            foreach (var name in names)
            {
                PropertyIds id;
                if (System.Enum.TryParse(name, out id) && own.Contains(id))
                    return id;
            }
            return PropertyIds.Null;
        }

        static string plural(string caption)
        {
            if (caption.EndsWith("y", StringComparison.Ordinal) && caption.Length > 1 && "aeiou".IndexOf(caption[caption.Length - 2]) < 0)
                return caption.Substring(0, caption.Length - 1) + "ies";
            if (caption.EndsWith("s", StringComparison.Ordinal) || caption.EndsWith("x", StringComparison.Ordinal)
                || caption.EndsWith("ch", StringComparison.Ordinal) || caption.EndsWith("sh", StringComparison.Ordinal))
                return caption + "es";
            return caption + "s";
        }

        internal static string PluralCaptionOf(BaseObjectTypes type) => new ObjectDef(type).CaptionPlural;

        static IEnumerable<BaseObjectTypes> namedTypes() =>
            System.Enum.GetValues(typeof(BaseObjectTypes)).Cast<BaseObjectTypes>().Distinct()
                .Where(t => t != BaseObjectTypes.Unknown && t != BaseObjectTypes.None && t != BaseObjectTypes.NotSet && t != BaseObjectTypes.Undefined);

        /// <summary>Every object type.</summary>
        public static ObjectDefList SelectAllObjects(Database database) =>
            new ObjectDefList(namedTypes().Select(t => new ObjectDef(t, database)).ToArray());

        /// <summary>The main object types.</summary>
        public static ObjectDefList SelectAllMainObjects(Database database) =>
            new ObjectDefList(namedTypes().Select(t => new ObjectDef(t, database)).Where(d => d.IsMain).ToArray());

        /// <summary>The types that can be searched: the main object types.</summary>
        public static ObjectDefList SelectAllSearchableObjects(Database database) => SelectAllMainObjects(database);

        public override string ToString() => Caption;
    }

    public class ObjectDefList : List<ObjectDef>
    {
        public ObjectDefList() { }

        public ObjectDefList(ObjectDef[] defs) : base(defs) { }
    }
}
