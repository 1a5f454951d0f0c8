// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>The search methods (clauses) objects can be searched and sorted by.</summary>
    public enum SearchClauseIds
    {
        None = 0,
        NoClause = None,
        All = 1,
        Uri = 2,
        Name = 3,
        SavedSearch = 4,
        RecUri = 5,
        RecordTitle = 6,
        RecordNumber = 7,
        RecordType = 8,
        RecordContainer = 9,
        RecordDateCreated = 10,
        RecordCabinet = 11,
        RecordCabinetIdentifier = 12,
        LocationSortName = 13,
        LocationLogin = 14,
        InLookupSet = 15,
        LookupItemName = 16,
        ToHEadRecord = 17,
        RequestHasResponse = 18,
        ToResponseDate = 19,
    }

    /// <summary>How a clause picks objects.</summary>
    internal enum ClauseKind
    {
        /// <summary>Every object.</summary>
        All,
        /// <summary>Objects whose Uri is in the criteria.</summary>
        Uri,
        /// <summary>Objects whose name (NameString, Name or Title) matches.</summary>
        Name,
        /// <summary>Objects whose member value matches.</summary>
        Member,
        /// <summary>Objects in the results of the named saved searches.</summary>
        SavedSearch,
    }

    /// <summary>The server's table of search clauses: one row per SearchClauseIds member.</summary>
    internal class ClauseInfo
    {
        public SearchClauseIds Id;
        /// <summary>The type the clause searches; Unknown for every type.</summary>
        public BaseObjectTypes ObjectType;
        /// <summary>The name used in search and sort strings.</summary>
        public string Name;
        public string Caption;
        public PropertyFormats Format;
        public ClauseKind Kind;
        /// <summary>Candidate member names the value is read from, first found wins.</summary>
        public string[] Members = new string[0];
        /// <summary>The type of object the criteria name, for TrimObject clauses.</summary>
        public BaseObjectTypes ObjectParameter;
        public AllEnumerations EnumParameter;
        /// <summary>A user-defined field searched by, when the clause is a field search.</summary>
        public FieldDefinition Field;

        static ClauseInfo row(SearchClauseIds id, BaseObjectTypes type, string name, string caption, PropertyFormats format,
            ClauseKind kind, string members = null, BaseObjectTypes objectParameter = BaseObjectTypes.Unknown) =>
            new ClauseInfo
            {
                Id = id, ObjectType = type, Name = name, Caption = caption, Format = format, Kind = kind,
                Members = members == null ? new string[0] : members.Split(','), ObjectParameter = objectParameter,
            };

        internal static readonly ClauseInfo[] Table =
        {
            row(SearchClauseIds.None, BaseObjectTypes.Unknown, "", "", PropertyFormats.NoParameter, ClauseKind.All),
            row(SearchClauseIds.All, BaseObjectTypes.Unknown, "all", "All", PropertyFormats.NoParameter, ClauseKind.All),
            row(SearchClauseIds.Uri, BaseObjectTypes.Unknown, "uri", "Unique Identifier", PropertyFormats.BigNumber, ClauseKind.Uri),
            row(SearchClauseIds.Name, BaseObjectTypes.Unknown, "name", "Name", PropertyFormats.String, ClauseKind.Name),
            row(SearchClauseIds.SavedSearch, BaseObjectTypes.Unknown, "savedSearch", "Saved Search", PropertyFormats.TrimObject, ClauseKind.SavedSearch, null, BaseObjectTypes.SavedSearch),
            row(SearchClauseIds.RecUri, BaseObjectTypes.Record, "uri", "Unique Identifier", PropertyFormats.BigNumber, ClauseKind.Uri),
            row(SearchClauseIds.RecordTitle, BaseObjectTypes.Record, "title", "Title", PropertyFormats.String, ClauseKind.Member, "Title"),
            row(SearchClauseIds.RecordNumber, BaseObjectTypes.Record, "number", "Record Number", PropertyFormats.String, ClauseKind.Member, "Number,RecordNumber"),
            row(SearchClauseIds.RecordType, BaseObjectTypes.Record, "type", "Record Type", PropertyFormats.TrimObject, ClauseKind.Member, "RecordType", BaseObjectTypes.RecordType),
            row(SearchClauseIds.RecordContainer, BaseObjectTypes.Record, "container", "Container", PropertyFormats.TrimObject, ClauseKind.Member, "Container", BaseObjectTypes.Record),
            row(SearchClauseIds.RecordDateCreated, BaseObjectTypes.Record, "createdOn", "Date Created", PropertyFormats.DateTime, ClauseKind.Member, "DateCreated"),
            row(SearchClauseIds.RecordCabinet, BaseObjectTypes.Record, "cabinet", "Cabinet", PropertyFormats.TrimObject, ClauseKind.Member, "Cabinet", BaseObjectTypes.Record),
            row(SearchClauseIds.RecordCabinetIdentifier, BaseObjectTypes.Record, "cabinetId", "Cabinet Identifier", PropertyFormats.String, ClauseKind.Member, "CabinetIdentifier"),
            row(SearchClauseIds.LocationSortName, BaseObjectTypes.Location, "sortName", "Sort Name", PropertyFormats.String, ClauseKind.Member, "SortName"),
            row(SearchClauseIds.LocationLogin, BaseObjectTypes.Location, "login", "Login", PropertyFormats.String, ClauseKind.Member, "LogsInAs"),
            row(SearchClauseIds.InLookupSet, BaseObjectTypes.LookupItem, "set", "Lookup Set", PropertyFormats.TrimObject, ClauseKind.Member, "LookupSet,Set,Owner", BaseObjectTypes.LookupSet),
            row(SearchClauseIds.LookupItemName, BaseObjectTypes.LookupItem, "lkiName", "Lookup Item Name", PropertyFormats.String, ClauseKind.Member, "Name"),
            row(SearchClauseIds.ToHEadRecord, BaseObjectTypes.Request, "record", "Record", PropertyFormats.TrimObject, ClauseKind.Member, "Record", BaseObjectTypes.Record),
            row(SearchClauseIds.RequestHasResponse, BaseObjectTypes.Request, "hasResponse", "Has Response", PropertyFormats.NoParameter, ClauseKind.Member, "HasResponse,Response,ResponseDate"),
            row(SearchClauseIds.ToResponseDate, BaseObjectTypes.Request, "responseDate", "Response Date", PropertyFormats.DateTime, ClauseKind.Member, "ResponseDate"),
        };

        internal static ClauseInfo For(SearchClauseIds id) => Table.FirstOrDefault(c => c.Id == id) ?? Table[0];

        internal bool AppliesTo(BaseObjectTypes type) => ObjectType == BaseObjectTypes.Unknown || ObjectType == type;

        /// <summary>The clause for a field.</summary>
        internal static ClauseInfo ForField(FieldDefinition field) => new ClauseInfo
        {
            Id = SearchClauseIds.None, ObjectType = BaseObjectTypes.Unknown, Name = field.SearchClauseName, Caption = field.Caption,
            Format = FieldDefinition.PropertyFormatOf(field.Format), Kind = ClauseKind.Member, Field = field,
            ObjectParameter = field.Format == UserFieldFormats.Object ? field.ObjectType : BaseObjectTypes.Unknown,
        };

        /// <summary>A clause on a plain member of the type's class that has no clause of its own.</summary>
        internal static ClauseInfo ForMember(BaseObjectTypes type, string name)
        {
            var cls = PropertyCatalog.ClassOf(type);
            if (cls == null)
                return null;
            var member = cls.GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 0
                && (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(type + p.Name, name, StringComparison.OrdinalIgnoreCase)));
            if (member == null)
                return null;
            var t = Nullable.GetUnderlyingType(member.PropertyType) ?? member.PropertyType;
            var format = t == typeof(bool) ? PropertyFormats.Boolean
                : t == typeof(TrimDateTime) ? PropertyFormats.DateTime
                : t == typeof(int) || t == typeof(long) || t == typeof(decimal) || t == typeof(double) ? PropertyFormats.Decimal
                : t.IsEnum ? PropertyFormats.Enum
                : typeof(TrimMainObject).IsAssignableFrom(t) ? PropertyFormats.TrimObject
                : PropertyFormats.String;
            BaseObjectTypes objectParameter;
            AllEnumerations enumParameter;
            return new ClauseInfo
            {
                Id = SearchClauseIds.None, ObjectType = type, Name = member.Name, Caption = PropertyCatalog.caption(member.Name),
                Format = format, Kind = ClauseKind.Member, Members = new[] { member.Name },
                ObjectParameter = format == PropertyFormats.TrimObject && System.Enum.TryParse(t.Name, out objectParameter) ? objectParameter : BaseObjectTypes.Unknown,
                EnumParameter = t.IsEnum && System.Enum.TryParse(t.Name, out enumParameter) ? enumParameter : AllEnumerations.None,
            };
        }

        /// <summary>Finds the clause a search string names for the type: a clause, then a field, then a member.</summary>
        internal static ClauseInfo Resolve(string name, BaseObjectTypes type, Database database)
        {
            var id = SearchClauseDef.FindSearchClauseIdFromString(name, type, database);
            if (id != SearchClauseIds.None)
                return For(id);
            var field = FieldDefinition.FindFieldBySearchClauseName(database, type, name);
            if (field != null)
                return ForField(field);
            return ForMember(type, name);
        }

        /// <summary>The value the clause compares for an object.</summary>
        internal object ValueOf(TrimMainObject obj)
        {
            switch (Kind)
            {
                case ClauseKind.Uri: return obj.Uri.Value;
                case ClauseKind.Name: return obj.NameString;
                case ClauseKind.Member:
                    if (Field != null)
                        return UserFieldStore.Get(obj, Field).Value;
                    foreach (var name in Members)
                    {
                        var member = obj.GetType().GetProperty(name);
                        if (member != null && member.GetIndexParameters().Length == 0)
                        {
                            try { return member.GetValue(obj, null); }
                            catch (Exception) { return null; }
                        }
                        PropertyIds id;
                        if (System.Enum.TryParse(obj.TrimType + name, out id) || System.Enum.TryParse(name, out id))
                        {
                            var value = obj.GetProperty(id);
                            if (value != null)
                                return value;
                        }
                    }
                    return null;
                default: return null;
            }
        }
    }

    /// <summary>The definition of a search clause.</summary>
    public class SearchClauseDef
    {
        readonly ClauseInfo _info;

        public SearchClauseDef(SearchClauseIds id, Database database)
        {
            _info = ClauseInfo.For(id);
            Database = database;
        }

        internal SearchClauseDef(ClauseInfo info, Database database)
        {
            _info = info;
            Database = database;
        }

        internal Database Database { get; }
        public SearchClauseIds Id => _info.Id;
        public string Name => _info.Name;
        public string Caption => _info.Caption;
        public PropertyFormats ParameterFormat => _info.Format;

        public AllEnumerations GetEnumTypeParameter() => _info.EnumParameter;

        public BaseObjectTypes GetObjectTypeParameter(BaseObjectTypes trimType) => _info.ObjectParameter;

        /// <summary>Every clause but those that pick every object can sort.</summary>
        public bool CanSort(BaseObjectTypes trimType) => _info.Kind != ClauseKind.All && _info.Kind != ClauseKind.SavedSearch && _info.AppliesTo(trimType);

        public string GetTooltip(BaseObjectTypes trimType) => "Finds " + ObjectDef.PluralCaptionOf(trimType) + " by " + Caption.ToLowerInvariant();

        public string GetSortTooltip(BaseObjectTypes trimType) => "Sorts " + ObjectDef.PluralCaptionOf(trimType) + " by " + Caption.ToLowerInvariant();

        public string GetParametersTooltip(BaseObjectTypes trimType)
        {
            switch (ParameterFormat)
            {
                case PropertyFormats.NoParameter: return "No parameter.";
                case PropertyFormats.Date:
                case PropertyFormats.DateTime: return "A date, optionally after one of < <= = >= > <>.";
                case PropertyFormats.Number:
                case PropertyFormats.BigNumber:
                case PropertyFormats.Decimal: return "A number, optionally after one of < <= = >= > <>.";
                case PropertyFormats.TrimObject: return "Uris (1,2,3), a name, or a search in brackets.";
                default: return "Text; * and ? match any characters.";
            }
        }

        /// <summary>True when the database blocks this clause for the type.</summary>
        public bool IsBlocked(BaseObjectTypes trimType)
        {
            if (Database == null)
                return false;
            object blocked;
            lock (Database.Store.Settings)
                Database.Store.Settings.TryGetValue("BlockedSearchClauses", out blocked);
            var set = blocked as HashSet<SearchClauseIds>;
            return set != null && set.Contains(Id);
        }

        /// <summary>The clauses offered for a type.</summary>
        public static SearchClauseIds[] GetAllSearchClauseIds(BaseObjectTypes trimType, Database database) =>
            ClauseInfo.Table.Where(c => c.Id != SearchClauseIds.None && c.AppliesTo(trimType)
                && !(trimType == BaseObjectTypes.Record && c.Id == SearchClauseIds.Uri))
                .Select(c => c.Id).ToArray();

        /// <summary>
        /// The clause a name means for a type: the clause's search name, its id name, or the id
        /// name without the type prefix; None when there is none. For records "uri" is RecUri.
        /// </summary>
        public static SearchClauseIds FindSearchClauseIdFromString(string name, BaseObjectTypes trimType, Database database)
        {
            if (string.IsNullOrWhiteSpace(name))
                return SearchClauseIds.None;
            name = name.Trim();
            var candidates = ClauseInfo.Table.Where(c => c.Id != SearchClauseIds.None && c.AppliesTo(trimType))
                .OrderByDescending(c => c.ObjectType == trimType).ToList();
            var found = candidates.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(c => string.Equals(c.Id.ToString(), name, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(c => string.Equals(c.Id.ToString(), trimType + name, StringComparison.OrdinalIgnoreCase));
            return found == null ? SearchClauseIds.None : found.Id;
        }

        public override string ToString() => Caption;
    }

    /// <summary>A search clause or a user-defined field, as a search method a user can pick.</summary>
    public class SearchClauseOrFieldDef
    {
        public SearchClauseOrFieldDef(FieldDefinition field)
        {
            Field = field;
        }

        public SearchClauseOrFieldDef(SearchClauseIds id, Database database)
        {
            ClauseDef = new SearchClauseDef(id, database);
        }

        public FieldDefinition Field { get; }
        public SearchClauseDef ClauseDef { get; }
        public bool IsField => Field != null;
        public SearchClauseIds ClauseId => ClauseDef?.Id ?? SearchClauseIds.None;
        public string ClauseName => IsField ? Field.SearchClauseName : ClauseDef.Name;
        public string Caption => IsField ? Field.Caption : ClauseDef.Caption;

        /// <summary>Every clause of the type, then every field used for it.</summary>
        public static SearchClauseOrFieldDefList GetAllSearchClausesOrFields(Database database, BaseObjectTypes trimType)
        {
            var list = new SearchClauseOrFieldDefList();
            list.AddRange(SearchClauseDef.GetAllSearchClauseIds(trimType, database).Select(id => new SearchClauseOrFieldDef(id, database)));
            list.AddRange(FieldDefinition.AllFor(database, trimType).Select(f => new SearchClauseOrFieldDef(f)));
            return list;
        }

        /// <summary>The text kept for it in user options: the clause id name, or "field:" and the field's Uri.</summary>
        internal string Key => IsField ? "field:" + Field.Uri.Value.ToString(CultureInfo.InvariantCulture) : ClauseId.ToString();

        internal static SearchClauseOrFieldDef FromKey(string key, Database database)
        {
            SearchClauseIds id;
            if (key.StartsWith("field:", StringComparison.Ordinal))
            {
                var field = database.FindTrimObjectByUri(BaseObjectTypes.FieldDefinition, long.Parse(key.Substring(6), CultureInfo.InvariantCulture)) as FieldDefinition;
                return field == null ? null : new SearchClauseOrFieldDef(field);
            }
            return System.Enum.TryParse(key, out id) ? new SearchClauseOrFieldDef(id, database) : null;
        }

        public override string ToString() => ClauseName;
    }

    public class SearchClauseOrFieldDefList : List<SearchClauseOrFieldDef>
    {
        public SearchClauseOrFieldDefList() { }
    }
}
