// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// A user-defined field: a named value of a given format that objects of the types (or the
    /// single objects) it is used for can carry.
    /// </summary>
    public class FieldDefinition : TrimMainObject
    {
        FieldDefinition() { }

        public FieldDefinition(Database database) : base(database) { }

        /// <summary>Loads the stored field with this Uri; throws when there is none.</summary>
        public FieldDefinition(Database database, long uri) : base(database)
        {
            Uri = new TrimURI(uri);
            if (database.FindTrimObjectByUri(BaseObjectTypes.FieldDefinition, uri) == null)
                throw new TrimException("There is no field definition with Uri " + uri + ".");
            Refresh();
        }

        public FieldDefinition(Database database, TrimURI uri) : this(database, uri.Value) { }

        /// <summary>The name searches and the service use for the field; the name without spaces unless set.</summary>
        public string SearchClauseName
        {
            get { return GetNamed<string>(nameof(SearchClauseName)) ?? (Name ?? string.Empty).Replace(" ", string.Empty); }
            set { SetNamed(nameof(SearchClauseName), value); }
        }

        public string Caption => Name ?? SearchClauseName;

        public UserFieldFormats Format
        {
            get { return GetNamed(nameof(Format), UserFieldFormats.String); }
            set { SetNamed(nameof(Format), value); }
        }

        /// <summary>The type of object an Object field refers to.</summary>
        public BaseObjectTypes ObjectType
        {
            get { return GetNamed(nameof(ObjectType), BaseObjectTypes.Unknown); }
            set { SetNamed(nameof(ObjectType), value); }
        }

        public LookupSet LookupSet
        {
            get { return GetNamed<LookupSet>(nameof(LookupSet)); }
            set { SetNamed(nameof(LookupSet), value); }
        }

        public string CurrencySymbol
        {
            get { return GetNamed(nameof(CurrencySymbol), NumberFormatInfo.CurrentInfo.CurrencySymbol); }
            set { SetNamed(nameof(CurrencySymbol), value); }
        }

        BaseObjectTypes[] usedForTypes => GetNamed(nameof(usedForTypes), new BaseObjectTypes[0]);
        string[] usedForObjects => GetNamed(nameof(usedForObjects), new string[0]);
        LocationType[] usedForLocationTypes => GetNamed(nameof(usedForLocationTypes), new LocationType[0]);
        LocationType[] invalidLocationTypes => GetNamed(nameof(invalidLocationTypes), new LocationType[0]);

        static string key(TrimObject obj) => obj.TrimType + ":" + obj.Uri.Value;

        public void SetIsUsedFor(BaseObjectTypes trimType, bool isUsedFor = true)
        {
            SetNamed(nameof(usedForTypes), usedForTypes.Where(t => t != trimType).Concat(isUsedFor ? new[] { trimType } : new BaseObjectTypes[0]).ToArray());
        }

        /// <summary>Uses the field for one object (e.g. one record type, whose records then carry it).</summary>
        public void SetIsUsedFor(TrimMainObject trimObject, bool isUsedFor = true)
        {
            if (trimObject != null)
                SetNamed(nameof(usedForObjects), usedForObjects.Where(k => k != key(trimObject)).Concat(isUsedFor ? new[] { key(trimObject) } : new string[0]).ToArray());
        }

        public void SetIsUsedForLocation(LocationType locationType, bool isUsedFor = true)
        {
            SetNamed(nameof(usedForLocationTypes), usedForLocationTypes.Where(t => !t.Equals(locationType)).Concat(isUsedFor ? new[] { locationType } : new LocationType[0]).ToArray());
        }

        /// <summary>Which location types an Object field referring to locations accepts (all, unless some are excluded).</summary>
        public void SetValidLocationType(LocationType locationType, bool valid)
        {
            var rest = invalidLocationTypes.Where(t => !t.Equals(locationType));
            SetNamed(nameof(invalidLocationTypes), (valid ? rest : rest.Concat(new[] { locationType })).ToArray());
        }

        public bool IsLocationTypeValid(LocationType locationType) => !invalidLocationTypes.Contains(locationType);

        /// <summary>
        /// True when the field is used for the type, or for some object of it, or (for records) by
        /// some record type, or (for locations) for some location type.
        /// </summary>
        public bool IsUsedForAny(BaseObjectTypes trimType) =>
            usedForTypes.Contains(trimType)
            || usedForObjects.Any(k => k.StartsWith(trimType + ":", StringComparison.Ordinal))
            || (trimType == BaseObjectTypes.Location && usedForLocationTypes.Length > 0)
            || (trimType == BaseObjectTypes.Record && (usedForObjects.Any(k => k.StartsWith(BaseObjectTypes.RecordType + ":", StringComparison.Ordinal))
                || Database != null && Database.Store.All(BaseObjectTypes.RecordType, Database).Cast<RecordType>().Any(rt => rt.UsedFields.Contains(Uri.Value))));

        /// <summary>A field can be searched by for the types it is used for.</summary>
        public bool CanSearch(BaseObjectTypes trimType, bool includeNonSearchable) => IsUsedForAny(trimType);

        /// <summary>
        /// True when the field is used for the object's type, for the object itself, for the
        /// record type of a record (the record type uses it) or for the location type of a location.
        /// </summary>
        public bool IsUsedFor(TrimObject trimObject)
        {
            if (trimObject == null)
                return false;
            if (usedForTypes.Contains(trimObject.TrimType) || usedForObjects.Contains(key(trimObject)))
                return true;
            var record = trimObject as Record;
            if (record?.RecordType != null)
                return record.RecordType.UsedFields.Contains(Uri.Value) || usedForObjects.Contains(key(record.RecordType));
            var location = trimObject as Location;
            return location != null && usedForLocationTypes.Contains(location.TypeOfLocation);
        }

        /// <summary>The stored field whose search clause name (or name) matches and that is used for the type.</summary>
        public static FieldDefinition FindFieldBySearchClauseName(Database database, BaseObjectTypes trimType, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return AllFor(database, trimType).FirstOrDefault(f =>
                string.Equals(f.SearchClauseName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Every stored field used for the type (every field when the type is Unknown).</summary>
        internal static IEnumerable<FieldDefinition> AllFor(Database database, BaseObjectTypes trimType) =>
            database.Store.All(BaseObjectTypes.FieldDefinition, database).Cast<FieldDefinition>()
                .Where(f => trimType == BaseObjectTypes.Unknown || f.IsUsedForAny(trimType));

        internal static PropertyFormats PropertyFormatOf(UserFieldFormats format)
        {
            switch (format)
            {
                case UserFieldFormats.Text:
                case UserFieldFormats.Xml:
                case UserFieldFormats.Geography: return PropertyFormats.Text;
                case UserFieldFormats.Number: return PropertyFormats.Number;
                case UserFieldFormats.BigNumber: return PropertyFormats.BigNumber;
                case UserFieldFormats.Boolean: return PropertyFormats.Boolean;
                case UserFieldFormats.Currency: return PropertyFormats.Currency;
                case UserFieldFormats.Decimal: return PropertyFormats.Decimal;
                case UserFieldFormats.Datetime: return PropertyFormats.DateTime;
                case UserFieldFormats.Date: return PropertyFormats.Date;
                case UserFieldFormats.Object: return PropertyFormats.TrimRef;
                case UserFieldFormats.NoParameter: return PropertyFormats.NoParameter;
                default: return PropertyFormats.String;
            }
        }
    }

    /// <summary>
    /// Where an object keeps its user-defined field values: in its bag, one entry per field Uri,
    /// so they are saved and loaded with the object.
    /// </summary>
    internal static class UserFieldStore
    {
        static string key(FieldDefinition field) => "Field:" + field.Uri.Value;

        internal static UserFieldValue Get(TrimPropertySet obj, FieldDefinition field)
        {
            object stored;
            obj.Named.TryGetValue(key(field), out stored);
            return new UserFieldValue(stored, obj.Database);
        }

        internal static void Set(TrimPropertySet obj, FieldDefinition field, UserFieldValue value)
        {
            if (field == null)
                throw new TrimException("A field definition is required.");
            if (value == null || value.Stored == null)
                obj.Named.Remove(key(field));
            else
                obj.Named[key(field)] = value.Stored;
        }

        internal static string GetAsString(TrimPropertySet obj, FieldDefinition field) => Get(obj, field).AsString();
    }
}
