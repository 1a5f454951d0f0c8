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
        public static implicit operator TrimURI(long value) => new TrimURI(value);
        public static implicit operator long(TrimURI uri) => uri.Value;
        public override string ToString() => Value.ToString();
    }

    /// <summary>How bad an SDK error is.</summary>
    public enum TrimErrorLevel
    {
        Good = 0,
        Warning = 1,
        Bad = 2,
    }

    public class TrimException : Exception
    {
        readonly List<TrimException> _warnings = new List<TrimException>();

        public TrimException(string message) : base(message) { Level = TrimErrorLevel.Bad; }
        public TrimException(MessageIds id, params string[] replacements) : base(TrimApplicationBase.GetMessage(id, replacements)) { MessageId = id; ErrorCode = (int)id; Level = TrimErrorLevel.Bad; }
        public TrimException(int errorCode, string message, TrimErrorLevel level) : base(message) { ErrorCode = errorCode; Level = level; }
        public MessageIds MessageId { get; }
        public int ErrorCode { get; }
        public TrimErrorLevel Level { get; protected set; }
        public bool Bad => Level == TrimErrorLevel.Bad;
        public bool Good => !Bad;
        public bool Warning => Level == TrimErrorLevel.Warning || _warnings.Count > 0;
        public uint warningsCount() => (uint)_warnings.Count;
        public TrimException getOneWarning(uint index) => _warnings[(int)index];
        internal void AddWarning(TrimException warning) { _warnings.Add(warning); }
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
            if (Values.TryGetValue(id, out value))
                return load(value);
            // an enum property never set holds its enum's default, as Get<T> reads it
            var enumType = Enum.TypeOf(PropertyCatalog.Get(id).EnumType);
            return enumType != null ? Activator.CreateInstance(enumType) : null;
        }

        /// <summary>An enum property given its number (as the service hands enums over) keeps the enum value.</summary>
        public virtual void SetProperty(PropertyIds id, object value)
        {
            var enumType = value is int ? Enum.TypeOf(PropertyCatalog.Get(id).EnumType) : null;
            Values[id] = store(enumType != null ? System.Enum.ToObject(enumType, value) : value);
        }

        protected T Get<T>(PropertyIds id, T fallback = default(T))
        {
            object value;
            return Values.TryGetValue(id, out value) && load(value) is T ? (T)load(value) : fallback;
        }

        protected void Set(PropertyIds id, object value) { Values[id] = store(value); }

        /// <summary>A saved main object is kept as a link (type and Uri) and read back as a fresh copy.</summary>
        static object store(object value)
        {
            var obj = value as TrimMainObject;
            return obj != null && !obj.IsNew ? new TrimObjectLink(obj.TrimType, obj.Uri.Value) : value;
        }

        object load(object value)
        {
            var link = value as TrimObjectLink;
            return link == null ? value : Database?.FindTrimObjectByUri(link.Type, link.Uri);
        }

        /// <summary>Members with no PropertyIds name keep their value under their own name.</summary>
        internal Dictionary<string, object> Named = new Dictionary<string, object>();

        protected T GetNamed<T>(string name, T fallback = default(T))
        {
            object value;
            return Named.TryGetValue(name, out value) && load(value) is T ? (T)load(value) : fallback;
        }

        protected void SetNamed(string name, object value) { Named[name] = store(value); }

        /// <summary>The property's value as text (a date's display string, an object's name, an enum's caption ...).</summary>
        public virtual string GetPropertyAsString(PropertyIds id, StringDisplayType displayType, bool includeUnits) =>
            PropertyCatalog.AsString(PropertyCatalog.ValueOf(this, id), Database);

        /// <summary>Takes the service model's StringDisplayType as the SDK's (same names and numbers).</summary>
        public string GetPropertyAsString(PropertyIds id, System.Enum displayType, bool includeUnits) =>
            GetPropertyAsString(id, EnumBridge.To<StringDisplayType>(displayType), includeUnits);
    }

    internal sealed class TrimObjectLink
    {
        internal TrimObjectLink(BaseObjectTypes type, long uri) { Type = type; Uri = uri; }
        internal BaseObjectTypes Type { get; }
        internal long Uri { get; }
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
                return System.Enum.TryParse(GetType().Name, out type) ? type : BaseObjectTypes.Unknown;
            }
        }

        public virtual string Name
        {
            get { return Get<string>(PropertyIds.Name); }
            set { Set(PropertyIds.Name, value); }
        }

        public virtual string NameString => Name ?? string.Empty;

        /// <summary>The stock icon of the object's type.</summary>
        public virtual TrimIcon Icon => TrimIcon.For(TrimType);

        /// <summary>The object's name where NameString shows something else; empty otherwise.</summary>
        public virtual string NameStringExtra => !string.IsNullOrEmpty(Name) && Name != NameString ? Name : string.Empty;

        /// <summary>The object's uniform resource name: trim:&lt;database id&gt;/&lt;type&gt;/&lt;uri&gt;.</summary>
        public string URN => "trim:" + Database?.Id + "/" + TrimType + "/" + Uri.Value;

        /// <summary>Whether the current user may use the object for the purpose (see AccessLevels).</summary>
        public virtual bool IsValidFor(int purpose) => AccessCheck.IsValidFor(this, purpose);

        public string ErrorMessage { get; protected internal set; }

        public override string ToString() => NameString;
    }

    public abstract class TrimMainObject : TrimObject
    {
        protected TrimMainObject() { }
        protected TrimMainObject(Database database) : base(database) { }

        public bool IsNew => Uri.Value == 0;

        /// <summary>Whether the object is in one of the current user's favorites labels.</summary>
        public bool IsInFavorites => UserLabel.IsInFavorites(this);

        /// <summary>What the last Verify found wrong, or null.</summary>
        public TrimException Error { get; protected internal set; }

        /// <summary>Checks the object could be saved as it is; false (with Error and ErrorMessage set) when it could not.</summary>
        public virtual bool Verify(bool includeWarnings)
        {
            var problem = VerifyProblem();
            ErrorMessage = problem;
            Error = problem == null ? null : new TrimException(problem);
            return problem == null;
        }

        /// <summary>What stops the object being saved, or null; the classes with required values override it.</summary>
        protected virtual string VerifyProblem() => null;

        /// <summary>Whether other objects may sit below this one (a container's contents, a classification's children ...).</summary>
        public virtual bool PossiblyHasSubordinates => false;

        /// <summary>When the object was last saved (clear until it is).</summary>
        public TrimDateTime LastUpdatedOn => GetNamed<TrimDateTime>(nameof(LastUpdatedOn)) ?? new TrimDateTime();

        /// <summary>Whether the current user holds the permission on the object (its access controls decide).</summary>
        public virtual bool HasPermission(GenericPermissions permission) => AccessCheck.HasPermission(this, permission);

        /// <summary>Stores the object; a new one gets its Uri here.</summary>
        public virtual void Save()
        {
            SetNamed(nameof(LastUpdatedOn), new TrimDateTime(DateTime.Now));
            Database.Store.Save(this);
        }

        public virtual void Delete()
        {
            Database.Store.Delete(this);
        }

        public virtual bool IsDeleteOk() { ErrorMessage = null; return !IsNew; }

        /// <summary>Reads the stored values back, dropping unsaved changes; throws when the object is no longer stored.</summary>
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
                _children[childType] = list = NewChildList(childType);
            return list;
        }

        /// <summary>The list a child type is kept in; owners with typed lists (ActivityResults ...) override it.</summary>
        protected internal virtual TrimChildObjectList NewChildList(BaseObjectTypes childType) => new TrimChildObjectList(this, childType);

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
            var copy = owner.NewChildList(ChildType);
            copy._lastUri = _lastUri;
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
