// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// The server's data for one database id: saved copies of objects, keyed by type and Uri.
    /// Every Database connected to the same id in this process shares it.
    /// </summary>
    internal class Store
    {
        static readonly ConcurrentDictionary<string, Store> s_stores = new ConcurrentDictionary<string, Store>();

        internal static Store For(string id) => s_stores.GetOrAdd(id ?? string.Empty, _ => new Store());

        readonly object _lock = new object();
        readonly Dictionary<BaseObjectTypes, SortedDictionary<long, TrimMainObject>> _objects = new Dictionary<BaseObjectTypes, SortedDictionary<long, TrimMainObject>>();
        long _lastUri;

        internal readonly Dictionary<string, object> Settings = new Dictionary<string, object>();

        SortedDictionary<long, TrimMainObject> table(BaseObjectTypes type)
        {
            SortedDictionary<long, TrimMainObject> t;
            if (!_objects.TryGetValue(type, out t))
                _objects[type] = t = new SortedDictionary<long, TrimMainObject>();
            return t;
        }

        static void copy(TrimMainObject from, TrimMainObject to, Database database)
        {
            to.Values = new Dictionary<PropertyIds, object>(from.Values);
            to.Named = new Dictionary<string, object>(from.Named);
            to.Database = database;
            var lists = typeof(TrimMainObject).GetField("_children", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var children = (Dictionary<BaseObjectTypes, TrimChildObjectList>)lists.GetValue(to);
            children.Clear();
            foreach (var list in from.ChildLists)
                children[list.ChildType] = list.CopyFor(to);
        }

        static TrimMainObject clone(TrimMainObject stored, Database database)
        {
            var obj = (TrimMainObject)Activator.CreateInstance(stored.GetType(), true);
            copy(stored, obj, database);
            return obj;
        }

        internal void Save(TrimMainObject obj)
        {
            lock (_lock)
            {
                if (obj.Uri.Value == 0)
                    obj.Uri = new TrimURI(++_lastUri);
                table(obj.TrimType)[obj.Uri.Value] = clone(obj, null);
            }
        }

        internal void Delete(TrimMainObject obj)
        {
            lock (_lock)
                table(obj.TrimType).Remove(obj.Uri.Value);
        }

        internal void Load(TrimMainObject obj)
        {
            lock (_lock)
            {
                TrimMainObject stored;
                if (!table(obj.TrimType).TryGetValue(obj.Uri.Value, out stored))
                    throw new TrimException("The " + obj.TrimType + " with the uri " + obj.Uri.Value + " no longer exists.");
                copy(stored, obj, obj.Database);
            }
        }

        internal TrimMainObject Find(BaseObjectTypes type, long uri, Database database)
        {
            lock (_lock)
            {
                TrimMainObject stored;
                return table(type).TryGetValue(uri, out stored) ? clone(stored, database) : null;
            }
        }

        /// <summary>Every stored object of a type, in Uri order, as fresh copies.</summary>
        internal List<TrimMainObject> All(BaseObjectTypes type, Database database)
        {
            lock (_lock)
                return table(type).Values.Select(o => clone(o, database)).ToList();
        }
    }

    public partial class Database : TrimObject, IDisposable
    {
        public Database() { Database = this; }

        /// <summary>The id of the database on the server; Databases with one id share one store.</summary>
        public string Id { get; set; } = string.Empty;

        public string TrustedUser { get; set; }

        internal Store Store => Store.For(Id);

        public bool IsConnected { get; private set; }

        public bool IsDisposed { get; private set; }

        public Location CurrentUser { get; private set; }

        public int TimezoneOffset { get; private set; }

        /// <summary>Connects as the trusted user (or the process's user), who becomes CurrentUser.</summary>
        public void Connect()
        {
            var login = string.IsNullOrEmpty(TrustedUser) ? Environment.UserName : TrustedUser;
            CurrentUser = Store.All(BaseObjectTypes.Location, this).Cast<Location>().FirstOrDefault(l => l.LogsInAs == login);
            if (CurrentUser == null)
            {
                CurrentUser = new Location(this) { Name = login, LogsInAs = login };
                CurrentUser.Save();
            }
            IsConnected = true;
        }

        public void SetTimezone(int offset) { TimezoneOffset = offset; }

        public TrimMainObject FindTrimObjectByUri(BaseObjectTypes type, long uri) => Store.Find(type, uri, this);

        public TrimMainObject FindTrimObjectByName(BaseObjectTypes type, string name) =>
            Store.All(type, this).FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>A new unsaved object of the type's class.</summary>
        public TrimMainObject NewTrimObject(BaseObjectTypes type)
        {
            var cls = typeof(Database).Assembly.GetType("IXVEVO.GARROLOR.SDK." + type);
            if (cls == null || !typeof(TrimMainObject).IsAssignableFrom(cls))
                throw new TrimException("Objects of type " + type + " cannot be created.");
            return (TrimMainObject)Activator.CreateInstance(cls, this);
        }

        public void Dispose()
        {
            IsConnected = false;
            IsDisposed = true;
        }
    }
}
