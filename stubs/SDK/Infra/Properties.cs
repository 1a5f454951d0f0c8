// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// What the SDK knows about each property id, derived in one place from the id's name: a
    /// PropertyIds name is "&lt;Class&gt;&lt;Member&gt;", "&lt;Class&gt;_&lt;Member&gt;" or "&lt;Member&gt;" of a
    /// public member of an SDK object class, and that member's type gives the format.
    /// </summary>
    internal static class PropertyCatalog
    {
        internal class Entry
        {
            public PropertyIds Id;
            public Type Owner;
            public PropertyInfo Member;
            public PropertyFormats Format;
            public BaseObjectTypes ObjectType;
            public AllEnumerations EnumType;
            public bool IsReadOnly;
            public string Caption;
        }

        static readonly object s_lock = new object();
        static Dictionary<PropertyIds, Entry> s_entries;
        static Dictionary<Type, PropertyIds[]> s_byType = new Dictionary<Type, PropertyIds[]>();

        /// <summary>Members that are plumbing, not properties.</summary>
        static readonly HashSet<string> s_plumbing = new HashSet<string>
        {
            "Database", "ErrorMessage", "Error", "IsNew", "TrimType", "List", "Owner", "Values", "Named",
        };

        static IEnumerable<Type> objectClasses() =>
            typeof(TrimPropertySet).Assembly.GetTypes().Where(t => typeof(TrimPropertySet).IsAssignableFrom(t) && t != typeof(Database));

        static IEnumerable<PropertyInfo> members(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.CanRead && !s_plumbing.Contains(p.Name));

        static Dictionary<PropertyIds, Entry> entries()
        {
            lock (s_lock)
            {
                if (s_entries != null)
                    return s_entries;
                // name -> (owner, member, prefix length); a class-prefixed name beats a plain one and
                // the longest class name wins, so "RecordTypeName" is RecordType.Name.
                var byName = new Dictionary<string, Tuple<Type, PropertyInfo, int>>(StringComparer.OrdinalIgnoreCase);
                foreach (var cls in objectClasses().OrderBy(t => t.Name, StringComparer.Ordinal))
                {
                    foreach (var member in members(cls))
                    {
                        var plainOwner = member.DeclaringType;
                        offer(byName, member.Name, plainOwner, member, 0);
                        offer(byName, cls.Name + member.Name, cls, member, cls.Name.Length);
                        offer(byName, cls.Name + "_" + member.Name, cls, member, cls.Name.Length);
                    }
                }
                var result = new Dictionary<PropertyIds, Entry>();
                foreach (PropertyIds id in System.Enum.GetValues(typeof(PropertyIds)))
                {
                    var name = id.ToString();
                    Tuple<Type, PropertyInfo, int> found;
                    var entry = new Entry { Id = id, Format = PropertyFormats.String, Caption = caption(name) };
                    if (byName.TryGetValue(name, out found))
                    {
                        entry.Owner = found.Item1;
                        entry.Member = found.Item2;
                        entry.Caption = caption(found.Item2.Name);
                        entry.IsReadOnly = found.Item2.GetSetMethod() == null;
                        describe(entry, found.Item2.PropertyType);
                    }
                    else
                    {
                        guess(entry, name);
                    }
                    if (id == PropertyIds.Uri || id == PropertyIds.Unknown)
                        entry.IsReadOnly = true;
                    result[id] = entry;
                }
                return s_entries = result;
            }
        }

        /// <summary>
        /// Keeps the best member for a name: a class-prefixed one over a plain one; among plain
        /// ones, the one on a base class, else the one whose type is named like the id
        /// ("AddressType" -> AddressTypes).
        /// </summary>
        static void offer(Dictionary<string, Tuple<Type, PropertyInfo, int>> byName, string name, Type owner, PropertyInfo member, int rank)
        {
            Tuple<Type, PropertyInfo, int> current;
            if (!byName.TryGetValue(name, out current) || current.Item3 < rank
                || (current.Item3 == rank && rank == 0 && (owner.IsAssignableFrom(current.Item1)
                    || (!current.Item1.IsAssignableFrom(owner) && namedLike(member, name) && !namedLike(current.Item2, name)))))
                byName[name] = Tuple.Create(owner, member, rank);
        }

        static bool namedLike(PropertyInfo member, string name)
        {
            var type = Nullable.GetUnderlyingType(member.PropertyType) ?? member.PropertyType;
            return type.Name == name || type.Name == name + "s";
        }

        /// <summary>
        /// For an id that names no member: an id named after an SDK enum (or its plural) holds one
        /// of its values; one named after (or ending in) an object class refers to such an object;
        /// "...Date" is a date, "...Uri" a number, "Is..."/"Can..."/"Has..." a yes/no.
        /// </summary>
        static void guess(Entry entry, string name)
        {
            var assembly = typeof(PropertyCatalog).Assembly;
            var enumType = new[] { name, name + "s" }.Select(n => assembly.GetType("IXVEVO.GARROLOR.SDK." + n)).FirstOrDefault(t => t != null && t.IsEnum);
            var objectClass = objectClasses().Where(t => typeof(TrimMainObject).IsAssignableFrom(t) && !t.IsAbstract && t.Name.Length >= 4
                    && name.EndsWith(t.Name, StringComparison.Ordinal))
                .OrderByDescending(t => t.Name.Length).FirstOrDefault();
            if (enumType != null)
                describe(entry, enumType);
            else if (objectClass != null)
                describe(entry, objectClass);
            else if (name.EndsWith("Date", StringComparison.Ordinal))
                entry.Format = PropertyFormats.DateTime;
            else if (name.EndsWith("Uri", StringComparison.Ordinal))
                entry.Format = PropertyFormats.BigNumber;
            else if (name.StartsWith("Is", StringComparison.Ordinal) || name.StartsWith("Can", StringComparison.Ordinal) || name.StartsWith("Has", StringComparison.Ordinal))
                entry.Format = PropertyFormats.Boolean;
        }

        static void describe(Entry entry, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) entry.Format = PropertyFormats.String;
            else if (type == typeof(bool)) entry.Format = PropertyFormats.Boolean;
            else if (type == typeof(int) || type == typeof(short) || type == typeof(uint)) entry.Format = PropertyFormats.Number;
            else if (type == typeof(long) || type == typeof(TrimURI)) entry.Format = PropertyFormats.BigNumber;
            else if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) entry.Format = PropertyFormats.Decimal;
            else if (type == typeof(TrimCurrency)) entry.Format = PropertyFormats.Currency;
            else if (type == typeof(TrimDateTime)) entry.Format = PropertyFormats.DateTime;
            else if (type.IsEnum)
            {
                AllEnumerations enumType;
                entry.Format = PropertyFormats.EnumValue;
                entry.EnumType = System.Enum.TryParse(type.Name, out enumType) ? enumType : AllEnumerations.None;
            }
            else if (typeof(TrimMainObject).IsAssignableFrom(type))
            {
                BaseObjectTypes objectType;
                entry.Format = PropertyFormats.TrimRef;
                entry.ObjectType = System.Enum.TryParse(type.Name, out objectType) ? objectType : BaseObjectTypes.Unknown;
            }
        }

        /// <summary>"RecordTitle" -> "Record Title", "Consignment_CutoffDate" -> "Consignment Cutoff Date".</summary>
        internal static string caption(string name)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_')
                {
                    if (sb.Length > 0 && sb[sb.Length - 1] != ' ') sb.Append(' ');
                    continue;
                }
                if (i > 0 && char.IsUpper(c) && sb.Length > 0 && sb[sb.Length - 1] != ' '
                    && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
                    sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }

        internal static Entry Get(PropertyIds id)
        {
            Entry entry;
            if (entries().TryGetValue(id, out entry))
                return entry;
            // a bare number with no name
            return new Entry { Id = id, Format = PropertyFormats.String, Caption = ((int)id).ToString(CultureInfo.InvariantCulture) };
        }

        /// <summary>The SDK class objects of a type are made of.</summary>
        internal static Type ClassOf(BaseObjectTypes type) =>
            typeof(TrimPropertySet).Assembly.GetType("IXVEVO.GARROLOR.SDK." + type);

        /// <summary>Every property id whose member belongs to the class (own or inherited).</summary>
        internal static PropertyIds[] ForClass(Type cls)
        {
            if (cls == null)
                return new PropertyIds[0];
            lock (s_lock)
            {
                PropertyIds[] ids;
                if (s_byType.TryGetValue(cls, out ids))
                    return ids;
            }
            var result = entries().Values
                .Where(e => e.Member != null && e.Owner != null && e.Owner.IsAssignableFrom(cls) && e.Member.DeclaringType.IsAssignableFrom(cls))
                .Select(e => e.Id).OrderBy(id => (int)id).ToArray();
            lock (s_lock)
                s_byType[cls] = result;
            return result;
        }

        /// <summary>An object's value for a property: from its bag, else from the typed member the id names.</summary>
        internal static object ValueOf(TrimPropertySet obj, PropertyIds id)
        {
            var value = obj.GetProperty(id);
            if (value != null)
                return value;
            var entry = Get(id);
            if (entry.Member == null || !entry.Member.DeclaringType.IsInstanceOfType(obj) || (entry.Owner != null && !entry.Owner.IsInstanceOfType(obj)))
                return null;
            try { return entry.Member.GetValue(obj, null); }
            catch (Exception) { return null; }
        }

        /// <summary>The text form of a value, as GetPropertyAsString shows it.</summary>
        internal static string AsString(object value, Database database)
        {
            if (value == null)
                return string.Empty;
            if (value is string)
                return (string)value;
            if (value is TrimDateTime)
                return ((TrimDateTime)value).getDisplayString(database);
            if (value is TrimObject)
                return ((TrimObject)value).NameString;
            if (value is bool)
                return (bool)value ? "Yes" : "No";
            if (value is System.Enum)
                return caption(value.ToString());
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }

    /// <summary>The definition of one property.</summary>
    public class PropertyDef
    {
        readonly PropertyCatalog.Entry _entry;

        public PropertyDef(PropertyIds id, Database database)
        {
            _entry = PropertyCatalog.Get(id);
            Database = database;
        }

        public PropertyDef(PropertyIds id) : this(id, null) { }

        public Database Database { get; }
        public PropertyIds Id => _entry.Id;
        public PropertyFormats Format => _entry.Format;
        /// <summary>The type of object a reference property points to.</summary>
        public BaseObjectTypes ObjectType => _entry.ObjectType;
        public AllEnumerations EnumType => _entry.EnumType;
        public bool IsReadOnly => _entry.IsReadOnly;
        public string Caption => _entry.Caption;
        public string Name => Id.ToString();

        /// <summary>
        /// The search options of a type: the properties of the SearchUserOptions set, which hold a
        /// user's default options.
        /// </summary>
        public static PropertyDef[] GetSearchOptionProperties(BaseObjectTypes trimType, Database database) =>
            System.Enum.GetValues(typeof(PropertyIds)).Cast<PropertyIds>()
                .Where(id => id.ToString().StartsWith(UserOptionSetIds.SearchUserOptions.ToString(), StringComparison.Ordinal))
                .Select(id => new PropertyDef(id, database)).ToArray();

        public override string ToString() => Caption;
    }

    /// <summary>
    /// The format of a property or field, as one value: it can be made from a property format or
    /// a field format.
    /// </summary>
    public struct PropertyOrFieldFormat : IEquatable<PropertyOrFieldFormat>
    {
        static readonly string[] s_names =
        {
            "String0", "String50", "String255", "Text", "Integer", "LongInteger", "Boolean", "Number",
            "Currency", "EnumValue", "DateTime", "Date", "Object", "NoParameter",
        };

        readonly int _code;

        PropertyOrFieldFormat(int code) { _code = code; }

        public static readonly PropertyOrFieldFormat String0 = new PropertyOrFieldFormat(0);
        public static readonly PropertyOrFieldFormat String50 = new PropertyOrFieldFormat(1);
        public static readonly PropertyOrFieldFormat String255 = new PropertyOrFieldFormat(2);
        /// <summary>Any short text; the same as String255.</summary>
        public static readonly PropertyOrFieldFormat String = String255;
        public static readonly PropertyOrFieldFormat Text = new PropertyOrFieldFormat(3);
        public static readonly PropertyOrFieldFormat Integer = new PropertyOrFieldFormat(4);
        public static readonly PropertyOrFieldFormat LongInteger = new PropertyOrFieldFormat(5);
        public static readonly PropertyOrFieldFormat Boolean = new PropertyOrFieldFormat(6);
        public static readonly PropertyOrFieldFormat Number = new PropertyOrFieldFormat(7);
        public static readonly PropertyOrFieldFormat Currency = new PropertyOrFieldFormat(8);
        public static readonly PropertyOrFieldFormat EnumValue = new PropertyOrFieldFormat(9);
        /// <summary>An enum value; the same as EnumValue.</summary>
        public static readonly PropertyOrFieldFormat Enumerated = EnumValue;
        public static readonly PropertyOrFieldFormat DateTime = new PropertyOrFieldFormat(10);
        public static readonly PropertyOrFieldFormat Date = new PropertyOrFieldFormat(11);
        public static readonly PropertyOrFieldFormat Object = new PropertyOrFieldFormat(12);
        public static readonly PropertyOrFieldFormat NoParameter = new PropertyOrFieldFormat(13);

        public static implicit operator PropertyOrFieldFormat(PropertyFormats format)
        {
            switch (format)
            {
                case PropertyFormats.NoParameter: return NoParameter;
                case PropertyFormats.Text: return Text;
                case PropertyFormats.Boolean: return Boolean;
                case PropertyFormats.Number: return Integer;
                case PropertyFormats.BigNumber: return LongInteger;
                case PropertyFormats.Decimal: return Number;
                case PropertyFormats.Currency: return Currency;
                case PropertyFormats.Date: return Date;
                case PropertyFormats.DateTime: return DateTime;
                case PropertyFormats.EnumValue:
                case PropertyFormats.Enum:
                case PropertyFormats.Set: return EnumValue;
                case PropertyFormats.TrimObject:
                case PropertyFormats.TrimRef: return Object;
                default: return String;
            }
        }

        public static implicit operator PropertyOrFieldFormat(UserFieldFormats format)
        {
            switch (format)
            {
                case UserFieldFormats.Text:
                case UserFieldFormats.Xml:
                case UserFieldFormats.Geography: return Text;
                case UserFieldFormats.Number: return Integer;
                case UserFieldFormats.BigNumber: return LongInteger;
                case UserFieldFormats.Boolean: return Boolean;
                case UserFieldFormats.Currency: return Currency;
                case UserFieldFormats.Decimal: return Number;
                case UserFieldFormats.Datetime: return DateTime;
                case UserFieldFormats.Date: return Date;
                case UserFieldFormats.Object: return Object;
                case UserFieldFormats.NoParameter: return NoParameter;
                default: return String;
            }
        }

        /// <summary>The format's number: String0 0, String50 1, String255 2, Text 3 ... Object 12, NoParameter 13.</summary>
        public static explicit operator int(PropertyOrFieldFormat format) => format._code;

        public static bool operator ==(PropertyOrFieldFormat a, PropertyOrFieldFormat b) => a._code == b._code;
        public static bool operator !=(PropertyOrFieldFormat a, PropertyOrFieldFormat b) => a._code != b._code;
        public bool Equals(PropertyOrFieldFormat other) => _code == other._code;
        public override bool Equals(object obj) => obj is PropertyOrFieldFormat && Equals((PropertyOrFieldFormat)obj);
        public override int GetHashCode() => _code;
        public override string ToString() => s_names[_code];
    }

    /// <summary>A property or a user-defined field.</summary>
    public class PropertyOrFieldDef
    {
        public PropertyOrFieldDef(PropertyIds id) : this(new PropertyDef(id, null)) { }

        public PropertyOrFieldDef(PropertyIds id, Database database) : this(new PropertyDef(id, database)) { }

        public PropertyOrFieldDef(PropertyDef propertyDef)
        {
            PropertyDef = propertyDef;
        }

        public PropertyOrFieldDef(FieldDefinition field)
        {
            Field = field;
        }

        public PropertyDef PropertyDef { get; }
        public FieldDefinition Field { get; }
        public bool IsAProperty => PropertyDef != null;
        public bool IsAField => Field != null;
        public PropertyIds PropertyId => PropertyDef?.Id ?? PropertyIds.Unknown;
        public PropertyOrFieldFormat PFFormat => IsAProperty ? (PropertyOrFieldFormat)PropertyDef.Format : (PropertyOrFieldFormat)Field.Format;
        public BaseObjectTypes ObjectType => IsAProperty ? PropertyDef.ObjectType : Field.ObjectType;
        public string Caption => IsAProperty ? PropertyDef.Caption : Field.Caption;
        public string Name => IsAProperty ? PropertyId.ToString() : Field.SearchClauseName;

        /// <summary>Every property of the type, then every field used for it.</summary>
        public static PropertyOrFieldDefList GetAllPropertiesOrFields(Database database, BaseObjectTypes trimType)
        {
            var list = new PropertyOrFieldDefList(PropertyCatalog.ForClass(PropertyCatalog.ClassOf(trimType)).Select(id => new PropertyOrFieldDef(id, database)));
            list.AddRange(FieldDefinition.AllFor(database, trimType).Select(f => new PropertyOrFieldDef(f)));
            return list;
        }

        public static PropertyOrFieldDefList GetAllPropertiesOrFields(TrimObject trimObject)
        {
            var list = new PropertyOrFieldDefList(PropertyCatalog.ForClass(trimObject.GetType()).Select(id => new PropertyOrFieldDef(id, trimObject.Database)));
            list.AddRange(FieldDefinition.AllFor(trimObject.Database, trimObject.TrimType)
                .Where(f => f.IsUsedFor(trimObject)).Select(f => new PropertyOrFieldDef(f)));
            return list;
        }

        /// <summary>
        /// The columns the current user chose for the type's grids, else the properties of the
        /// object's own class that hold plain values (no inherited or reference properties).
        /// </summary>
        public static PropertyOrFieldDefList GetDataGridVisiblePropertiesOrFields(Database database, BaseObjectTypes trimType) =>
            chosenColumns(database, trimType) ?? gridVisible(PropertyCatalog.ClassOf(trimType), database);

        public static PropertyOrFieldDefList GetDataGridVisiblePropertiesOrFields(TrimObject trimObject) =>
            chosenColumns(trimObject.Database, trimObject.TrimType) ?? gridVisible(trimObject.GetType(), trimObject.Database);

        /// <summary>Keeps the columns as the current user's grid columns of the type.</summary>
        public static void SetDataGridVisiblePropertiesOrFields(Database database, BaseObjectTypes trimType, PropertyOrFieldDefList columns)
        {
            lock (database.Store.Settings)
                database.Store.Settings[columnsKey(database, trimType)] = columns.Select(c => c.IsAProperty ? (object)c.PropertyId : c.Field.Uri.Value).ToArray();
        }

        static string columnsKey(Database database, BaseObjectTypes trimType) =>
            "GridColumns:" + (database.CurrentUser == null ? 0 : database.CurrentUser.Uri.Value) + ":" + trimType;

        /// <summary>The kept columns read through this database: properties by id, fields by Uri (a field since deleted is left out).</summary>
        static PropertyOrFieldDefList chosenColumns(Database database, BaseObjectTypes trimType)
        {
            object kept;
            lock (database.Store.Settings)
                database.Store.Settings.TryGetValue(columnsKey(database, trimType), out kept);
            return kept == null ? null : new PropertyOrFieldDefList(((object[])kept)
                .Select(c => c is PropertyIds ? new PropertyOrFieldDef((PropertyIds)c, database) : new PropertyOrFieldDef(database.FindTrimObjectByUri(BaseObjectTypes.FieldDefinition, (long)c) as FieldDefinition))
                .Where(def => def.IsAProperty || def.IsAField));
        }

        static PropertyOrFieldDefList gridVisible(Type cls, Database database) =>
            new PropertyOrFieldDefList(PropertyCatalog.ForClass(cls)
                .Select(id => PropertyCatalog.Get(id))
                .Where(e => e.Owner == cls && e.Format != PropertyFormats.TrimRef && e.Format != PropertyFormats.Text)
                .Select(e => new PropertyOrFieldDef(e.Id, database)));

        /// <summary>Every property of the object (no fields).</summary>
        public static PropertyOrFieldDefList GetDetailedPropertiesOrFields(TrimObject trimObject) =>
            new PropertyOrFieldDefList(PropertyCatalog.ForClass(trimObject.GetType()).Select(id => new PropertyOrFieldDef(id, trimObject.Database)));

        public override string ToString() => Name;
    }

    public class PropertyOrFieldDefList : List<PropertyOrFieldDef>
    {
        public PropertyOrFieldDefList() { }

        public PropertyOrFieldDefList(IEnumerable<PropertyOrFieldDef> defs) : base(defs) { }
    }

    /// <summary>A value of a property, e.g. a search option or a value to look up by.</summary>
    public class PropertyValue
    {
        public PropertyValue(PropertyIds id)
        {
            PropertyId = id;
        }

        public PropertyIds PropertyId { get; }

        internal object Value { get; private set; }

        public void SetValue(object value) { Value = value; }

        public void SetValue(bool value) { Value = value; }

        public void SetValueFromString(string value) { Value = value; }

        public UserFieldValue GetCurrentValue() => new UserFieldValue(Value);

        public string GetCurrentValueAsString() => PropertyCatalog.AsString(Value, null);

        public override string ToString() => PropertyId + "=" + GetCurrentValueAsString();
    }

    /// <summary>A value of a property or of a user-defined field.</summary>
    public class PropertyOrFieldValue
    {
        public PropertyOrFieldValue(PropertyIds id) : this(id, null) { }

        public PropertyOrFieldValue(PropertyIds id, Database database)
        {
            PropertyId = id;
            Database = database;
        }

        public PropertyOrFieldValue(FieldDefinition field)
        {
            Field = field;
            Database = field?.Database;
        }

        public Database Database { get; }
        public PropertyIds PropertyId { get; }
        public FieldDefinition Field { get; }
        public bool IsAProperty => Field == null;
        public bool IsAField => Field != null;

        internal object Value { get; private set; }

        public PropertyFormats Format => IsAProperty ? PropertyCatalog.Get(PropertyId).Format : FieldDefinition.PropertyFormatOf(Field.Format);

        public AllEnumerations EnumType => IsAProperty ? PropertyCatalog.Get(PropertyId).EnumType : AllEnumerations.None;

        /// <summary>Sets the value; a UserFieldValue is unwrapped.</summary>
        public void SetValue(object value)
        {
            var ufv = value as UserFieldValue;
            Value = ufv != null ? ufv.Value : value;
        }

        public UserFieldValue GetCurrentValue() => new UserFieldValue(Value, Database);

        public string GetCurrentValueAsString() => PropertyCatalog.AsString(GetCurrentValue().Value, Database);

        /// <summary>Writes the value into the object (the property, or the field).</summary>
        internal void ApplyTo(TrimMainObject target)
        {
            if (IsAField)
                UserFieldStore.Set(target, Field, new UserFieldValue(Value, Database));
            else
                target.SetProperty(PropertyId, Value);
        }

        public override string ToString() => (IsAField ? Field.SearchClauseName : PropertyId.ToString()) + "=" + GetCurrentValueAsString();
    }

    public class PropertyOrFieldValueList : List<PropertyOrFieldValue>
    {
        public PropertyOrFieldValueList() { }
    }

    /// <summary>
    /// A value of a user-defined field (or a property), with typed readers. A reference to a main
    /// object is kept as its type and Uri and read back from the database.
    /// </summary>
    public class UserFieldValue
    {
        readonly object _value;
        readonly Database _database;

        internal sealed class ObjectRef
        {
            internal ObjectRef(BaseObjectTypes type, long uri) { Type = type; Uri = uri; }
            internal BaseObjectTypes Type { get; }
            internal long Uri { get; }
        }

        internal UserFieldValue(object value, Database database = null)
        {
            var tmo = value as TrimMainObject;
            if (tmo != null)
            {
                _database = tmo.Database;
                _value = tmo.IsNew ? (object)tmo : new ObjectRef(tmo.TrimType, tmo.Uri.Value);
            }
            else
            {
                _database = database;
                _value = value is TrimURI ? ((TrimURI)value).Value : value;
            }
        }

        public UserFieldValue(TrimDateTime value) : this((object)value) { }

        public UserFieldValue(TrimMainObject value) : this((object)value) { }

        public UserFieldValue(string value) : this((object)value) { }

        /// <summary>Wraps a .NET value: string, bool, numbers, DateTime, TrimDateTime, TrimCurrency or a main object.</summary>
        public static UserFieldValue FromDotNetObject(object value)
        {
            if (value is DateTime)
                return new UserFieldValue(new TrimDateTime((DateTime)value));
            if (value is double || value is float)
                return new UserFieldValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            if (value is System.Enum)
                return new UserFieldValue(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            return new UserFieldValue(value);
        }

        /// <summary>The value as stored (a main object stays a type-and-Uri reference).</summary>
        internal object Stored => _value;

        /// <summary>The plain value, with a main object reference read back.</summary>
        internal object Value => _value is ObjectRef ? AsTrimObject() : _value;

        internal UserFieldValue WithDatabase(Database database) => new UserFieldValue(_value, database);

        public bool IsEmpty => _value == null || (_value is string && ((string)_value).Length == 0) || (_value is TrimDateTime && ((TrimDateTime)_value).IsClear);
        public bool IsTrimObject() => _value is ObjectRef || _value is TrimMainObject;
        public bool IsBool() => _value is bool;
        public bool IsString() => _value is string;
        public bool IsInt() => _value is int || _value is short || (_value != null && _value.GetType().IsEnum);

        public string AsString() => PropertyCatalog.AsString(Value, _database);

        public bool AsBool()
        {
            if (_value is bool) return (bool)_value;
            if (_value is string)
            {
                var s = ((string)_value).Trim();
                return s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("yes", StringComparison.OrdinalIgnoreCase) || s == "1";
            }
            return _value != null && !(_value is TrimDateTime) && !(_value is ObjectRef) && !(_value is TrimMainObject) && AsDecimal() != 0;
        }

        public int AsInt() => (int)AsDecimal();

        public long AsLong() => _value is long ? (long)_value : (long)AsDecimal();

        public decimal AsDecimal()
        {
            if (_value == null) return 0;
            if (_value is TrimCurrency) return ((TrimCurrency)_value).Value;
            if (_value is bool) return (bool)_value ? 1 : 0;
            if (_value is ObjectRef) return ((ObjectRef)_value).Uri;
            if (_value is string)
            {
                decimal d;
                return decimal.TryParse((string)_value, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            if (_value.GetType().IsEnum || _value is IConvertible)
            {
                try { return Convert.ToDecimal(_value, CultureInfo.InvariantCulture); }
                catch (Exception) { return 0; }
            }
            return 0;
        }

        public TrimCurrency AsCurrency() => new TrimCurrency(AsDecimal());

        public TrimDateTime AsDate()
        {
            if (_value is TrimDateTime) return (TrimDateTime)_value;
            if (_value is DateTime) return new TrimDateTime((DateTime)_value);
            if (_value is string) return new TrimDateTime((string)_value);
            return new TrimDateTime();
        }

        public TrimMainObject AsTrimObject()
        {
            var tmo = _value as TrimMainObject;
            if (tmo != null) return tmo;
            var link = _value as ObjectRef;
            return link == null || _database == null ? null : _database.FindTrimObjectByUri(link.Type, link.Uri);
        }

        public override string ToString() => AsString();
    }
}
