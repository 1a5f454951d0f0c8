// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>A stored object's number.</summary>
    public struct TrimURI
    {
        public TrimURI(long value) { Value = value; }
        public long Value { get; }
        public bool IsNull => Value == 0;
        public static explicit operator TrimURI(long value) => new TrimURI(value);
        public static implicit operator long(TrimURI uri) => uri.Value;
        public override string ToString() => Value.ToString();
    }

    public class TrimException : Exception
    {
        public TrimException(string message) : base(message) { }
        public TrimException(MessageIds id, params string[] replacements) : base(TrimApplicationBase.GetMessage(id, replacements)) { MessageId = id; }
        public MessageIds MessageId { get; }
    }

    /// <summary>
    /// The one bag of property values an object has; the typed members of every class read and
    /// write it through Get/Set, so a value set by id reads back by name and the reverse.
    /// </summary>
    public abstract class TrimPropertySet
    {
        internal Dictionary<PropertyIds, object> Values = new Dictionary<PropertyIds, object>();

        public virtual Database Database { get; protected internal set; }

        public virtual object GetProperty(PropertyIds id)
        {
            object value;
            return Values.TryGetValue(id, out value) ? value : null;
        }

        public virtual void SetProperty(PropertyIds id, object value)
        {
            Values[id] = value;
        }

        protected T Get<T>(PropertyIds id, T fallback = default(T))
        {
            object value;
            return Values.TryGetValue(id, out value) && value is T ? (T)value : fallback;
        }

        protected void Set(PropertyIds id, object value) { Values[id] = value; }

        /// <summary>Members with no PropertyIds name keep their value under their own name.</summary>
        internal Dictionary<string, object> Named = new Dictionary<string, object>();

        protected T GetNamed<T>(string name, T fallback = default(T))
        {
            object value;
            return Named.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }

        protected void SetNamed(string name, object value) { Named[name] = value; }
    }

    public abstract class TrimObject : TrimPropertySet
    {
        protected TrimObject() { }
        protected TrimObject(Database database) { Database = database; }

        public TrimURI Uri
        {
            get { return new TrimURI(Get<long>(PropertyIds.Uri)); }
            internal set { Set(PropertyIds.Uri, value.Value); }
        }

        public virtual BaseObjectTypes TrimType
        {
            get
            {
                BaseObjectTypes type;
                return Enum.TryParse(GetType().Name, out type) ? type : BaseObjectTypes.Unknown;
            }
        }

        public virtual string Name
        {
            get { return Get<string>(PropertyIds.Name); }
            set { Set(PropertyIds.Name, value); }
        }

        public virtual string NameString => Name ?? string.Empty;

        public string ErrorMessage { get; protected internal set; }

        public override string ToString() => NameString;
    }

    public abstract class TrimMainObject : TrimObject
    {
        protected TrimMainObject() { }
        protected TrimMainObject(Database database) : base(database) { }

        public bool IsNew => Uri.Value == 0;

        /// <summary>Stores the object; a new one gets its Uri here.</summary>
        public virtual void Save()
        {
            Database.Store.Save(this);
        }

        public virtual void Delete()
        {
            Database.Store.Delete(this);
        }

        public virtual bool IsDeleteOk() => !IsNew;

        /// <summary>Reads the stored values back, dropping unsaved changes.</summary>
        public virtual void Refresh()
        {
            if (!IsNew)
                Database.Store.Load(this);
        }

        readonly Dictionary<BaseObjectTypes, TrimChildObjectList> _children = new Dictionary<BaseObjectTypes, TrimChildObjectList>();

        public TrimChildObjectList GetChildObjectList(BaseObjectTypes childType)
        {
            TrimChildObjectList list;
            if (!_children.TryGetValue(childType, out list))
                _children[childType] = list = new TrimChildObjectList(this, childType);
            return list;
        }

        internal IEnumerable<TrimChildObjectList> ChildLists => _children.Values;
    }

    public class TrimChildObject : TrimObject
    {
        public TrimChildObject() { }

        internal TrimChildObjectList List { get; set; }

        public TrimMainObject Owner => List?.Owner;

        public override BaseObjectTypes TrimType => List?.ChildType ?? base.TrimType;

        public void Delete()
        {
            List?.Remove(this);
        }
    }

    /// <summary>A child list belongs to its owner and is stored with it.</summary>
    public class TrimChildObjectList : IEnumerable<TrimChildObject>
    {
        readonly List<TrimChildObject> _items = new List<TrimChildObject>();
        long _lastUri;

        internal TrimChildObjectList(TrimMainObject owner, BaseObjectTypes childType)
        {
            Owner = owner;
            ChildType = childType;
        }

        public TrimMainObject Owner { get; }
        public BaseObjectTypes ChildType { get; }
        public Database Database => Owner.Database;
        public int Count => _items.Count;

        public TrimChildObject this[int index] => _items[index];

        public TrimChildObject New() => Add(new TrimChildObject());

        protected internal T Add<T>(T child) where T : TrimChildObject
        {
            child.List = this;
            child.Database = Database;
            child.Uri = new TrimURI(++_lastUri);
            _items.Add(child);
            return child;
        }

        public TrimChildObject FindChildByUri(long uri) => _items.FirstOrDefault(c => c.Uri.Value == uri);

        public void Delete(TrimChildObject child) => Remove(child);

        internal void Remove(TrimChildObject child) => _items.Remove(child);

        internal TrimChildObjectList CopyFor(TrimMainObject owner)
        {
            var copy = new TrimChildObjectList(owner, ChildType) { _lastUri = _lastUri };
            foreach (var item in _items)
            {
                var clone = (TrimChildObject)Activator.CreateInstance(item.GetType(), true);
                clone.Values = new Dictionary<PropertyIds, object>(item.Values);
                clone.Named = new Dictionary<string, object>(item.Named);
                clone.List = copy;
                clone.Database = owner.Database;
                copy._items.Add(clone);
            }
            return copy;
        }

        public IEnumerator<TrimChildObject> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
