// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>A list of locations.</summary>
    public class LocationList : IEnumerable<Location>
    {
        readonly List<Location> _items = new List<Location>();

        public LocationList() { }

        public LocationList(IEnumerable<Location> locations)
        {
            _items.AddRange(locations.Where(l => l != null));
        }

        public int Count => _items.Count;

        public Location this[int index] => _items[index];

        /// <summary>Adds a location; null is ignored.</summary>
        public void Add(Location location)
        {
            if (location != null)
                _items.Add(location);
        }

        public IEnumerator<Location> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join("; ", _items.Select(l => l.NameString));
    }

    /// <summary>
    /// An object's access controls: for each function of its function enum (RecordFunction for
    /// records, ObjectFunction for other objects), a setting, a reference style and the locations
    /// a Private function is limited to.
    /// </summary>
    public class TrimAccessControlList
    {
        class Function
        {
            public AccessControlSettings Setting;
            public AccessControlReferenceStyle ReferenceStyle;
            public long[] Locations = new long[0];
        }

        readonly Dictionary<int, Function> _functions = new Dictionary<int, Function>();

        public TrimAccessControlList(Database database, AllEnumerations functionEnum)
        {
            Database = database;
            FunctionEnum = functionEnum;
        }

        /// <summary>An access control list for objects of the type.</summary>
        public TrimAccessControlList(Database database, BaseObjectTypes trimType) : this(database, FunctionEnumOf(trimType)) { }

        internal static AllEnumerations FunctionEnumOf(BaseObjectTypes trimType) =>
            trimType == BaseObjectTypes.Record ? AllEnumerations.RecordFunction : AllEnumerations.ObjectFunction;

        public Database Database { get; private set; }

        /// <summary>The enumeration whose items are this list's functions.</summary>
        public AllEnumerations FunctionEnum { get; }

        Function function(int functionId)
        {
            Function f;
            if (!_functions.TryGetValue(functionId, out f))
                _functions[functionId] = f = new Function();
            return f;
        }

        public AccessControlSettings GetCurrentAccessControlSettings(int functionId) => function(functionId).Setting;

        public AccessControlSettings get_CurrentSetting(int functionId) => function(functionId).Setting;

        public void SetCurrentAccessControlSettings(int functionId, AccessControlSettings setting) => function(functionId).Setting = setting;

        /// <summary>Takes the service model's AccessControlSettings as the SDK's (same names and numbers).</summary>
        public void SetCurrentAccessControlSettings(int functionId, System.Enum setting) =>
            SetCurrentAccessControlSettings(functionId, EnumBridge.To<AccessControlSettings>(setting));

        public AccessControlReferenceStyle get_ReferenceStyle(int functionId) => function(functionId).ReferenceStyle;

        public void SetReferenceStyle(int functionId, AccessControlReferenceStyle style) => function(functionId).ReferenceStyle = style;

        /// <summary>The locations a Private function is limited to (those still stored).</summary>
        public LocationList GetAccessLocations(int functionId) =>
            new LocationList(function(functionId).Locations
                .Select(uri => Database?.FindTrimObjectByUri(BaseObjectTypes.Location, uri) as Location));

        public void SetAccessLocations(int functionId, LocationList locations) =>
            function(functionId).Locations = (locations ?? new LocationList()).Select(l => l.Uri.Value).Distinct().ToArray();

        /// <summary>How the function reads: "Everyone", "Inherited", or the names of its locations.</summary>
        public string get_AsString(int functionId)
        {
            var f = function(functionId);
            switch (f.Setting)
            {
                case AccessControlSettings.Private: return GetAccessLocations(functionId).ToString();
                case AccessControlSettings.Inherited: return "Inherited";
                default: return "Everyone";
            }
        }

        /// <summary>
        /// Whether the current user may use the function: always, unless it is Private and the
        /// user is not one of its locations.
        /// </summary>
        public bool GetAccessAllowed(int functionId)
        {
            var f = function(functionId);
            if (f.Setting != AccessControlSettings.Private)
                return true;
            var user = Database?.CurrentUser;
            return user != null && f.Locations.Contains(user.Uri.Value);
        }

        /// <summary>A copy, bound to a database (objects hand out copies, so changes count only when set back).</summary>
        internal TrimAccessControlList CopyFor(Database database)
        {
            var copy = new TrimAccessControlList(database ?? Database, FunctionEnum);
            foreach (var pair in _functions)
                copy._functions[pair.Key] = new Function { Setting = pair.Value.Setting, ReferenceStyle = pair.Value.ReferenceStyle, Locations = pair.Value.Locations };
            return copy;
        }

        public override string ToString() =>
            string.Join(", ", new Enum(FunctionEnum).GetItemArray().Select(i => i.Caption + ": " + get_AsString(i.Value)));
    }
}

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>Purposes an object can be checked to be valid for (TrimObject.IsValidFor).</summary>
    public static class AccessLevels
    {
        /// <summary>Full access, the document included.</summary>
        public const int ForFullAccess = 1;
    }

    /// <summary>How objects answer access questions from their access controls.</summary>
    internal static class AccessCheck
    {
        /// <summary>The access controls that govern the object: its own, or its owner's for a child object.</summary>
        static TrimAccessControlList aclOf(TrimObject obj)
        {
            var holder = obj as ITrimAccessControl ?? (obj as TrimChildObject)?.Owner as ITrimAccessControl;
            return holder?.AccessControlList;
        }

        static bool allows(TrimObject obj, RecordFunction recordFunction)
        {
            var acl = aclOf(obj);
            if (acl == null)
                return true;
            return acl.FunctionEnum == AllEnumerations.RecordFunction
                ? acl.GetAccessAllowed((int)recordFunction)
                : acl.GetAccessAllowed((int)ObjectFunction.View);
        }

        /// <summary>Full access needs the right to view the document (or, for other objects, to view them).</summary>
        internal static bool IsValidFor(TrimObject obj, int purpose) =>
            purpose != AccessLevels.ForFullAccess || allows(obj, RecordFunction.ViewDocument);

        /// <summary>Read and Browse need the right to view the object's properties.</summary>
        internal static bool HasPermission(TrimMainObject obj, GenericPermissions permission) => allows(obj, RecordFunction.ViewMetadata);
    }
}
