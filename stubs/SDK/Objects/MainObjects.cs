// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>A kind of record: how records of it are numbered, stored and audited.</summary>
    public class RecordType : TrimMainObject, ITrimNotes, ITrimAccessControlDefault
    {
        RecordType() { }

        public RecordType(Database database) : base(database)
        {
            StoreType = UseStoreType.UseDefault;
        }

        public string NumberPattern
        {
            get { return Get<string>(PropertyIds.RecordTypeNumberPattern); }
            set { Set(PropertyIds.RecordTypeNumberPattern, value); }
        }

        public UseStoreType StoreType
        {
            get { return Get<UseStoreType>(PropertyIds.RecordTypeStoreType); }
            set { Set(PropertyIds.RecordTypeStoreType, value); }
        }

        public ElectronicStore Store
        {
            get { return Get<ElectronicStore>(PropertyIds.RecordTypeStore); }
            set { Set(PropertyIds.RecordTypeStore, value); }
        }

        public TitlingMethods TitlingMethod
        {
            get { return Get<TitlingMethods>(PropertyIds.RecordTypeTitlingMethod); }
            set { Set(PropertyIds.RecordTypeTitlingMethod, value); }
        }

        public FormDefinition RecordPropertiesFormDefinition
        {
            get { return KeptForm?.Copy() ?? new FormDefinition(new Record(this)); }
            set { SetNamed(nameof(RecordPropertiesFormDefinition), value); }
        }

        /// <summary>The form set for the type, if any; the getter hands out a copy of it, or a record's default form.</summary>
        internal FormDefinition KeptForm => GetNamed<FormDefinition>(nameof(RecordPropertiesFormDefinition));

        Events[] auditEvents
        {
            get { return GetNamed<Events[]>("ActiveAuditEvents") ?? new Events[0]; }
            set { SetNamed("ActiveAuditEvents", value); }
        }

        public bool IsActiveAuditEventEnabled(Events auditEvent) => auditEvents.Contains(auditEvent);

        public void EnableAllActiveAuditEvents()
        {
            auditEvents = System.Enum.GetValues(typeof(Events)).Cast<Events>().ToArray();
        }

        public void EnableOneActiveAuditEvent(Events auditEvent, bool isEnabled)
        {
            var others = auditEvents.Where(e => e != auditEvent);
            auditEvents = (isEnabled ? others.Concat(new[] { auditEvent }) : others).ToArray();
        }

        /// <summary>The user fields records of this type use, by field Uri.</summary>
        internal long[] UsedFields
        {
            get { return GetNamed<long[]>(nameof(UsedFields)) ?? new long[0]; }
            private set { SetNamed(nameof(UsedFields), value); }
        }

        public void SetUserFieldUsage(FieldDefinition field, bool turnUsageOn)
        {
            ObjectSupport.Require(field, "A field");
            var others = UsedFields.Where(uri => uri != field.Uri.Value);
            UsedFields = (turnUsageOn ? others.Concat(new[] { field.Uri.Value }) : others).ToArray();
        }

        CommandIds[] hiddenTasks
        {
            get { return GetNamed<CommandIds[]>("HiddenTasks") ?? new CommandIds[0]; }
            set { SetNamed("HiddenTasks", value); }
        }

        public bool IsTaskVisible(CommandIds task) => !hiddenTasks.Contains(task);

        public void SetTaskVisible(CommandIds task, bool visible)
        {
            var others = hiddenTasks.Where(t => t != task);
            hiddenTasks = (visible ? others : others.Concat(new[] { task })).ToArray();
        }

        public TrimAccessControlList DefaultAccessControlList
        {
            get { return ObjectAccessControl.Of(this, BaseObjectTypes.Record, "DefaultAccessControlList"); }
            set { ObjectAccessControl.Keep(this, value, "DefaultAccessControlList"); }
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>A node of the classification tree records are filed under.</summary>
    public class Classification : TrimMainObject, ITrimNotes, ITrimAccessControl, ITrimAccessControlDefault, ITrimUserFields, ITrimSecurity
    {
        Classification() { }

        public Classification(Database database) : base(database) { }

        public Classification Parent
        {
            get { return Get<Classification>(PropertyIds.ClassificationParent); }
            private set { Set(PropertyIds.ClassificationParent, value); }
        }

        /// <summary>The pattern the numbers of sub-classifications follow.</summary>
        public string ChildPattern
        {
            get { return Get<string>(PropertyIds.ClassificationChildPattern); }
            set { Set(PropertyIds.ClassificationChildPattern, value); }
        }

        /// <summary>The pattern the numbers of records classified here follow.</summary>
        public string RecordPattern
        {
            get { return Get<string>(PropertyIds.ClassificationRecordPattern); }
            set { Set(PropertyIds.ClassificationRecordPattern, value); }
        }

        public Schedule RetentionSchedule
        {
            get { return Get<Schedule>(PropertyIds.ClassificationRetentionSchedule); }
            set { Set(PropertyIds.ClassificationRetentionSchedule, value); }
        }

        public override bool PossiblyHasSubordinates => !IsNew && ObjectSupport.All<Classification>(Database).Any(c => ObjectSupport.Same(c.Parent, this));

        readonly List<Record> _renumbered = new List<Record>();

        public override void Save()
        {
            base.Save();
            foreach (var record in _renumbered)
                record.Save();
            _renumbered.Clear();
        }

        /// <summary>Moves the classification under a new parent; records filed here are renumbered with the parent's record pattern when asked.</summary>
        public void MoveClassification(Classification newParent, bool updateAssociatedRecordNumbers)
        {
            ObjectSupport.Require(newParent, MessageIds.kNewParentRequired);
            for (var up = newParent; up != null; up = up.Parent)
                if (ObjectSupport.Same(up, this))
                    throw new TrimException("A classification cannot be moved under itself.");
            Parent = newParent;
            if (updateAssociatedRecordNumbers && !IsNew)
            {
                foreach (var record in ObjectSupport.All<Record>(Database).Where(r => ObjectSupport.Same(r.Classification, this)))
                {
                    record.Number = (string.IsNullOrEmpty(newParent.RecordPattern) ? newParent.Name : newParent.RecordPattern) + "/" + record.Uri.Value;
                    _renumbered.Add(record);
                }
            }
        }

        public TrimAccessControlList AccessControlList
        {
            get { return ObjectAccessControl.Of(this, BaseObjectTypes.Classification); }
            set { ObjectAccessControl.Keep(this, value); }
        }

        public TrimAccessControlList DefaultAccessControlList
        {
            get { return ObjectAccessControl.Of(this, BaseObjectTypes.Record, "DefaultAccessControlList"); }
            set { ObjectAccessControl.Keep(this, value, "DefaultAccessControlList"); }
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;

        public UserFieldValue GetFieldValue(FieldDefinition field) => UserFieldStore.Get(this, field);
        /// <summary>
        /// This stub ignores displayType and includeUnits and returns the same string whatever they
        /// are, while the SDK's method formats the value according to them.
        /// </summary>
        public string GetFieldValueAsString(FieldDefinition field, StringDisplayType displayType, bool includeUnits) => UserFieldStore.GetAsString(this, field);
        public void SetFieldValue(FieldDefinition field, UserFieldValue value) => UserFieldStore.Set(this, field, value);

        public TrimSecurityProfile SecurityProfile
        {
            get { return ObjectSecurity.Of(this); }
            set { ObjectSecurity.Keep(this, value); }
        }
    }

    /// <summary>A term of the thesaurus, with its relationships to other terms.</summary>
    public class Keyword : TrimMainObject, ITrimNotes
    {
        Keyword() { }

        public Keyword(Database database) : base(database) { }

        internal sealed class Relationship
        {
            internal Relationship(long uri, KeywordRelationshipType type) { Uri = uri; Type = type; }
            internal long Uri { get; }
            internal KeywordRelationshipType Type { get; }
        }

        internal Relationship[] Relationships
        {
            get { return GetNamed<Relationship[]>(nameof(Relationships)) ?? new Relationship[0]; }
            private set { SetNamed(nameof(Relationships), value); }
        }

        public void AddRelationship(Keyword relatedKeyword, KeywordRelationshipType relationshipType)
        {
            ObjectSupport.Require(relatedKeyword, MessageIds.CannotRelateIfPrimaryIsKeywordAndSecondaryIsDataset);
            if (relatedKeyword.IsNew || ObjectSupport.Same(relatedKeyword, this))
                throw new TrimException("A keyword can only be related to another saved keyword.");
            Relationships = Relationships.Where(r => r.Uri != relatedKeyword.Uri.Value)
                .Concat(new[] { new Relationship(relatedKeyword.Uri.Value, relationshipType) }).ToArray();
        }

        public void RemoveRelationship(Keyword relatedKeyword)
        {
            ObjectSupport.Require(relatedKeyword, MessageIds.CannotRelateIfPrimaryIsKeywordAndSecondaryIsDataset);
            Relationships = Relationships.Where(r => r.Uri != relatedKeyword.Uri.Value).ToArray();
        }

        /// <summary>A keyword has subordinates when it is broader than another, from either side of the relationship.</summary>
        public override bool PossiblyHasSubordinates => !IsNew && (Relationships.Any(r => r.Type == KeywordRelationshipType.Narrower)
            || ObjectSupport.All<Keyword>(Database).Any(k => k.Relationships.Any(r => r.Uri == Uri.Value && r.Type == KeywordRelationshipType.Broader)));

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>A legal hold: the records in it may not be disposed of.</summary>
    public class Hold : TrimMainObject, ITrimNotes
    {
        Hold() { }

        public Hold(Database database) : base(database) { }

        internal long[] RecordUris
        {
            get { return GetNamed<long[]>(nameof(RecordUris)) ?? new long[0]; }
            private set { SetNamed(nameof(RecordUris), value); }
        }

        internal bool Contains(Record record) => record != null && !record.IsNew && RecordUris.Contains(record.Uri.Value);

        readonly List<History> _audit = new List<History>();

        public override void Save()
        {
            base.Save();
            foreach (var entry in _audit)
                entry.Save();
            _audit.Clear();
        }

        IEnumerable<Record> select(string recordSelectionString)
        {
            var search = new TrimMainObjectSearch(Database, BaseObjectTypes.Record);
            var error = search.SetSearchString(recordSelectionString);
            if (error != null && error.Bad)
                throw error;
            return search.OfType<Record>();
        }

        void audit(Record record, string what, bool online, bool offline)
        {
            if (online || offline)
                _audit.Add(History.New(record, what + " hold " + Name + (online ? "" : " (offline)")));
        }

        /// <summary>Adds the records the search string finds; returns how many were added.</summary>
        public long AddRecords(string recordSelectionString, bool addOnlineAuditEntryForEachRecord, bool addOfflineAuditEntryForEachRecord)
        {
            var uris = RecordUris.ToList();
            long added = 0;
            foreach (var record in select(recordSelectionString))
            {
                if (uris.Contains(record.Uri.Value))
                    continue;
                uris.Add(record.Uri.Value);
                added++;
                audit(record, "Added to", addOnlineAuditEntryForEachRecord, addOfflineAuditEntryForEachRecord);
            }
            RecordUris = uris.ToArray();
            return added;
        }

        /// <summary>Takes out the records the search string finds; returns how many were removed.</summary>
        public long RemoveRecords(string recordSelectionString, bool addOnlineAuditEntryForEachRecord, bool addOfflineAuditEntryForEachRecord)
        {
            var uris = RecordUris.ToList();
            long removed = 0;
            foreach (var record in select(recordSelectionString))
            {
                if (uris.Remove(record.Uri.Value))
                {
                    removed++;
                    audit(record, "Removed from", addOnlineAuditEntryForEachRecord, addOfflineAuditEntryForEachRecord);
                }
            }
            RecordUris = uris.ToArray();
            return removed;
        }

        public long RemoveAllRecords(bool addOnlineAuditEntryForEachRecord, bool addOfflineAuditEntryForEachRecord)
        {
            var uris = RecordUris;
            foreach (var uri in uris)
            {
                var record = Database.FindTrimObjectByUri(BaseObjectTypes.Record, uri) as Record;
                if (record != null)
                    audit(record, "Removed from", addOnlineAuditEntryForEachRecord, addOfflineAuditEntryForEachRecord);
            }
            RecordUris = new long[0];
            return uris.Length;
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>A source records are loaded from in batches (runs).</summary>
    public class Origin : TrimMainObject, ITrimNotes
    {
        Origin() { }

        public Origin(Database database, OriginType originType) : base(database)
        {
            Set(PropertyIds.OriginType, originType);
        }

        public OriginType TypeOfOrigin => Get<OriginType>(PropertyIds.OriginType);

        public RecordType DefaultRecordType
        {
            get { return Get<RecordType>(PropertyIds.OriginDefaultRecordType); }
            set { Set(PropertyIds.OriginDefaultRecordType, value); }
        }

        public Record DefaultContainer
        {
            get { return Get<Record>(PropertyIds.OriginDefaultContainer); }
            set { Set(PropertyIds.OriginDefaultContainer, value); }
        }

        /// <summary>Whether the origin makes a new container for a run that has none.</summary>
        public bool ContainerCreation
        {
            get { return Get<bool>(PropertyIds.OriginContainerCreation); }
            set { Set(PropertyIds.OriginContainerCreation, value); }
        }

        OriginHistory _ended;

        public override void Save()
        {
            base.Save();
            _ended?.Save();
            _ended = null;
        }

        public OriginHistory StartBatch(string originLocationUsed)
        {
            if (IsNew)
                throw new TrimException("The origin must be saved first.");
            return new OriginHistory(this, originLocationUsed);
        }

        /// <summary>A new record of the origin's record type, from the run.</summary>
        public Record NewRecord(OriginHistory run)
        {
            var recordType = DefaultRecordType;
            if (recordType == null)
                throw new TrimException(MessageIds.LogRecordTypeRequired);
            var record = new Record(recordType);
            if (run != null)
                record.Notes = "Loaded by " + run.NameString;
            return record;
        }

        /// <summary>Files the record in the origin's container (a new one when ContainerCreation is set and there is none).</summary>
        public void AllocateContainer(Record record)
        {
            ObjectSupport.Require(record, "A record");
            var container = DefaultContainer;
            if (container == null && ContainerCreation && DefaultRecordType != null)
            {
                container = new Record(DefaultRecordType) { Title = Name };
                container.Save();
                DefaultContainer = container;
                Save();
            }
            if (container != null)
                record.SetContainer(container, false);
        }

        public void EndBatch(OriginHistory run, long totalRecordsCreated, long totalRecordsInError)
        {
            ObjectSupport.Require(run, "A run");
            run.End(totalRecordsCreated, totalRecordsInError);
            _ended = run;
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>One run of an origin, with what it loaded.</summary>
    public class OriginHistory : TrimMainObject
    {
        OriginHistory() { }

        internal OriginHistory(Origin origin, string originLocationUsed) : base(origin.Database)
        {
            Set(PropertyIds.Origin, origin);
            Set(PropertyIds.OriginLocationUsed, originLocationUsed);
            Set(PropertyIds.OriginHistoryDateRun, ObjectSupport.Now());
            Name = origin.Name + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public Origin Origin => Get<Origin>(PropertyIds.Origin);
        public string OriginLocationUsed => Get<string>(PropertyIds.OriginLocationUsed);
        public TrimDateTime DateRun => Get<TrimDateTime>(PropertyIds.OriginHistoryDateRun) ?? new TrimDateTime();
        public TrimDateTime DateEnded => Get<TrimDateTime>(PropertyIds.OriginHistoryDateEnded) ?? new TrimDateTime();
        public long RecordsCreated => Get<long>(PropertyIds.OriginHistoryRecordsCreated);
        public long RecordsInError => Get<long>(PropertyIds.OriginHistoryRecordsInError);
        public long RecordsUpdated => Get<long>(PropertyIds.OriginHistoryRecordsUpdated);
        public long LocationsCreated => Get<long>(PropertyIds.OriginHistoryLocationsCreated);
        public long LocationsInError => Get<long>(PropertyIds.OriginHistoryLocationsInError);

        internal void End(long recordsCreated, long recordsInError)
        {
            Set(PropertyIds.OriginHistoryRecordsCreated, recordsCreated);
            Set(PropertyIds.OriginHistoryRecordsInError, recordsInError);
            Set(PropertyIds.OriginHistoryDateEnded, ObjectSupport.Now());
        }
    }

    /// <summary>A request for a record (to see it, to have it sent, to have it serviced ...).</summary>
    public class Request : TrimMainObject, ITrimNotes
    {
        Request() { }

        /// <summary>The stored request with this Uri, or a new one for 0.</summary>
        public Request(Database database, long uri) : base(database)
        {
            if (uri == 0)
            {
                setUp(RequestTypes.Standard, null, RequestPriority.Normal);
                return;
            }
            Uri = new TrimURI(uri);
            if (database.FindTrimObjectByUri(BaseObjectTypes.Request, uri) == null)
                throw new TrimException("There is no request with the uri " + uri + ".");
            Refresh();
        }

        public Request(RequestTypes requestType, Record record, RequestPriority priority)
            : base(ObjectSupport.Require(record, PropertyIds.Record.ToString()).Database)
        {
            setUp(requestType, record, priority);
        }

        /// <summary>A recurring request: every frequency units of the type, until the end date.</summary>
        public Request(Record record, FrequencyType frequencyType, int frequency, TrimDateTime rangeEndDate)
            : base(ObjectSupport.Require(record, PropertyIds.Record.ToString()).Database)
        {
            setUp(RequestTypes.Recurring, record, RequestPriority.Normal);
            Set(PropertyIds.RequestFrequencyType, frequencyType);
            Set(PropertyIds.RequestFrequencyNumber, frequency);
            Set(PropertyIds.RequestRangeEndDate, rangeEndDate ?? new TrimDateTime());
        }

        void setUp(RequestTypes requestType, Record record, RequestPriority priority)
        {
            Set(PropertyIds.RequestType, requestType);
            Set(PropertyIds.Record, record);
            Priority = priority;
            Requestor = Database.CurrentUser;
            Set(PropertyIds.RequestDateRequested, ObjectSupport.Now());
        }

        public RequestTypes RequestType => Get<RequestTypes>(PropertyIds.RequestType);
        public Record Record => Get<Record>(PropertyIds.Record);
        public FrequencyType FrequencyType => Get<FrequencyType>(PropertyIds.RequestFrequencyType);
        public int FrequencyNumber => Get<int>(PropertyIds.RequestFrequencyNumber);
        public TrimDateTime RangeEndDate => Get<TrimDateTime>(PropertyIds.RequestRangeEndDate) ?? new TrimDateTime();
        public TrimDateTime DateRequested => Get<TrimDateTime>(PropertyIds.RequestDateRequested) ?? new TrimDateTime();

        public Location Requestor
        {
            get { return Get<Location>(PropertyIds.RequestRequestor); }
            set { Set(PropertyIds.RequestRequestor, value); }
        }

        public Location ServiceLocation
        {
            get { return Get<Location>(PropertyIds.RequestServiceLocation); }
            set { Set(PropertyIds.RequestServiceLocation, value); }
        }

        public RequestPriority Priority
        {
            get { return Get<RequestPriority>(PropertyIds.RequestPriority); }
            set { Set(PropertyIds.RequestPriority, value); }
        }

        public TrimDateTime DueDate
        {
            get { return Get<TrimDateTime>(PropertyIds.RequestDueDate) ?? new TrimDateTime(); }
            set { Set(PropertyIds.RequestDueDate, value); }
        }

        public bool IsComplete => Get<bool>(PropertyIds.RequestIsComplete);

        /// <summary>A request has its response when it is complete.</summary>
        public bool HasResponse => IsComplete;

        public TrimDateTime ResponseDate => Get<TrimDateTime>(PropertyIds.RequestResponseDate) ?? new TrimDateTime();

        public override string NameString => RequestType + " " + Record?.NameString + " for " + Requestor?.NameString;

        public void Complete()
        {
            if (IsComplete)
                throw new TrimException("The request is already complete.");
            Set(PropertyIds.RequestIsComplete, true);
            Set(PropertyIds.RequestResponseDate, ObjectSupport.Now());
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => !IsComplete;
    }

    /// <summary>A stock take of the records at a place.</summary>
    public class Census : TrimMainObject, ITrimNotes
    {
        Census() { }

        public Census(Database database) : base(database) { }

        public bool IsComplete => Get<bool>(PropertyIds.CensusIsComplete);
        public TrimDateTime DateCompleted => Get<TrimDateTime>(PropertyIds.CensusDateCompleted) ?? new TrimDateTime();

        public void Complete(TrimDateTime completionDate)
        {
            Set(PropertyIds.CensusIsComplete, true);
            Set(PropertyIds.CensusDateCompleted, ObjectSupport.IsSet(completionDate) ? completionDate : ObjectSupport.Now());
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => !IsComplete;
        public bool CanModifyExistingNotes => !IsComplete;
    }

    /// <summary>A user's label; the objects it is applied to are kept in it, in order.</summary>
    public class UserLabel : TrimMainObject
    {
        UserLabel() { }

        public UserLabel(Database database) : base(database)
        {
            Set(PropertyIds.UserLabelOwner, database.CurrentUser);
        }

        public Location Owner => Get<Location>(PropertyIds.UserLabelOwner);

        /// <summary>Makes the label the location's (a new label of no one belongs to its maker).</summary>
        public void Init(Location owner)
        {
            Set(PropertyIds.UserLabelOwner, ObjectSupport.Require(owner, "An owner"));
        }

        /// <summary>The favorites label of its owner (one per favorite type).</summary>
        public bool IsFavorites
        {
            get { return Get<bool>(PropertyIds.UserLabelIsFavorites); }
            internal set { Set(PropertyIds.UserLabelIsFavorites, value); }
        }

        internal sealed class Item
        {
            internal Item(BaseObjectTypes type, long uri) { Type = type; Uri = uri; }
            internal BaseObjectTypes Type { get; }
            internal long Uri { get; }
            internal bool Is(TrimMainObject obj) => obj.TrimType == Type && obj.Uri.Value == Uri;
        }

        internal Item[] Items
        {
            get { return GetNamed<Item[]>(nameof(Items)) ?? new Item[0]; }
            private set { SetNamed(nameof(Items), value); }
        }

        internal bool Contains(TrimMainObject obj) => Items.Any(i => i.Is(obj));

        static UserLabel require(UserLabel label, TrimMainObject obj)
        {
            ObjectSupport.Require(label, "A user label");
            if (label.IsNew || obj.IsNew)
                throw new TrimException("Only saved objects can be put in saved labels.");
            return label;
        }

        // Labels are separate objects: applying one changes and stores the label, not the object.

        internal static void Apply(UserLabel label, TrimMainObject obj)
        {
            require(label, obj);
            if (!label.Contains(obj))
            {
                label.Items = label.Items.Concat(new[] { new Item(obj.TrimType, obj.Uri.Value) }).ToArray();
                label.Save();
            }
        }

        internal static void Detach(UserLabel label, TrimMainObject obj)
        {
            require(label, obj);
            label.Items = label.Items.Where(i => !i.Is(obj)).ToArray();
            label.Save();
        }

        /// <summary>Moves the object up (negative) or down (positive) the label's order.</summary>
        internal static void Move(UserLabel label, TrimMainObject obj, int positionChange)
        {
            require(label, obj);
            var items = label.Items.ToList();
            var index = items.FindIndex(i => i.Is(obj));
            if (index < 0)
                throw new TrimException("The object is not in the label " + label.Name + ".");
            var item = items[index];
            items.RemoveAt(index);
            items.Insert(Math.Max(0, Math.Min(items.Count, index + positionChange)), item);
            label.Items = items.ToArray();
            label.Save();
        }

        static IEnumerable<UserLabel> favoritesWith(TrimMainObject obj)
        {
            var user = obj.Database.CurrentUser;
            return ObjectSupport.All<UserLabel>(obj.Database).Where(l => l.IsFavorites && ObjectSupport.Same(l.Owner, user) && l.Contains(obj));
        }

        internal static bool IsInFavorites(TrimMainObject obj) => !obj.IsNew && favoritesWith(obj).Any();

        /// <summary>Moves the object within each of the current user's favorites labels it is in.</summary>
        internal static void MoveInFavorites(TrimMainObject obj, int positionChange)
        {
            var favorites = favoritesWith(obj).ToList();
            if (favorites.Count == 0)
                throw new TrimException("The object is not in the favorites.");
            foreach (var label in favorites)
                Move(label, obj, positionChange);
        }
    }

    /// <summary>A kind of action records go through (a step of a procedure).</summary>
    public class ActionDef : TrimMainObject
    {
        ActionDef() { }

        public ActionDef(Database database) : base(database) { }

        public Location DefaultAssignee
        {
            get { return Get<Location>(PropertyIds.ActionDefDefaultAssignee); }
            set { Set(PropertyIds.ActionDefDefaultAssignee, value); }
        }

        /// <summary>Days an action of this kind takes.</summary>
        public int DurationDays
        {
            get { return Get<int>(PropertyIds.ActionDefDurationDays); }
            set { Set(PropertyIds.ActionDefDurationDays, value); }
        }
    }

    /// <summary>An action attached to a record; it is changed through the record's action methods and saved with it.</summary>
    public class RecordAction : TrimMainObject
    {
        RecordAction() { }

        internal RecordAction(Record record, ActionDef actionDef) : base(record.Database)
        {
            Set(PropertyIds.Record, record);
            Set(PropertyIds.RecordActionActionDef, actionDef);
            Name = actionDef.Name;
            Duration = TimeSpan.FromDays(actionDef.DurationDays);
        }

        // The record's action methods change fresh copies of its actions and save them with the
        // record, so a copy nothing was done to must not write its older values back: Save reads
        // the stored action instead.
        bool _changed;

        void change(PropertyIds id, object value)
        {
            Set(id, value);
            _changed = true;
        }

        public override void SetProperty(PropertyIds id, object value)
        {
            base.SetProperty(id, value);
            _changed = true;
        }

        public override void Save()
        {
            if (IsNew || _changed)
                base.Save();
            else
                Refresh();
            _changed = false;
        }

        public Record Record => Get<Record>(PropertyIds.Record);

        /// <summary>The Uri of the action's record (0 while it is a new record), read without loading the record.</summary>
        internal long RecordUri
        {
            get
            {
                object value;
                Values.TryGetValue(PropertyIds.Record, out value);
                return (value as TrimObjectLink)?.Uri ?? (value as Record)?.Uri.Value ?? 0;
            }
        }

        /// <summary>Links the action to its record again once the record has been saved (and has a Uri).</summary>
        internal void BelongsTo(Record record) => change(PropertyIds.Record, record);

        public ActionDef ActionDef => Get<ActionDef>(PropertyIds.RecordActionActionDef);

        public Location Assignee
        {
            get { return Get<Location>(PropertyIds.RecordActionAssignee); }
            internal set { change(PropertyIds.RecordActionAssignee, value); }
        }

        /// <summary>The action's place in the record's list (0 first).</summary>
        public int Position
        {
            get { return Get<int>(PropertyIds.RecordActionPosition); }
            internal set { change(PropertyIds.RecordActionPosition, value); }
        }

        public TimeSpan Duration
        {
            get { return new TimeSpan(Get<long>(PropertyIds.RecordActionDuration)); }
            internal set { change(PropertyIds.RecordActionDuration, value.Ticks); }
        }

        public TrimDateTime DateStarted => Get<TrimDateTime>(PropertyIds.RecordActionDateStarted) ?? new TrimDateTime();
        public TrimDateTime DateDue => Get<TrimDateTime>(PropertyIds.RecordActionDateDue) ?? new TrimDateTime();
        public bool IsComplete => Get<bool>(PropertyIds.RecordActionIsComplete);
        public TrimDateTime DateCompleted => Get<TrimDateTime>(PropertyIds.RecordActionDateCompleted) ?? new TrimDateTime();

        public string Notes
        {
            get { return Get<string>(PropertyIds.RecordActionNotes); }
            internal set { change(PropertyIds.RecordActionNotes, value); }
        }

        public TrimCurrency Cost
        {
            get { return Get<TrimCurrency>(PropertyIds.RecordActionCost); }
            internal set { change(PropertyIds.RecordActionCost, value); }
        }

        internal void MarkComplete(TrimDateTime date)
        {
            change(PropertyIds.RecordActionIsComplete, true);
            change(PropertyIds.RecordActionDateCompleted, date);
        }

        internal void MarkIncomplete()
        {
            change(PropertyIds.RecordActionIsComplete, false);
            change(PropertyIds.RecordActionDateCompleted, null);
        }

        /// <summary>Starts the action at the date; it is due a Duration later.</summary>
        internal void RescheduleFrom(TrimDateTime start)
        {
            var from = ObjectSupport.IsSet(start) ? start.ToDateTime() : DateTime.Now;
            change(PropertyIds.RecordActionDateStarted, new TrimDateTime(from));
            change(PropertyIds.RecordActionDateDue, new TrimDateTime(from + Duration));
        }
    }

    /// <summary>A place the server keeps documents in.</summary>
    public class ElectronicStore : TrimMainObject
    {
        ElectronicStore() { }

        public ElectronicStore(Database database, StoreType storeType) : base(database)
        {
            Set(PropertyIds.StoreType, storeType);
        }

        public StoreType StoreType => Get<StoreType>(PropertyIds.StoreType);
    }

    /// <summary>How documents dropped in a place become records: of which type, in which container.</summary>
    public class CheckinStyle : TrimMainObject, ITrimNotes
    {
        CheckinStyle() { }

        public CheckinStyle(Database database) : base(database) { }

        public RecordType RecordType
        {
            get { return Get<RecordType>(PropertyIds.CheckinStyleRecordType); }
            set { Set(PropertyIds.CheckinStyleRecordType, value); }
        }

        public Record Container
        {
            get { return Get<Record>(PropertyIds.CheckinStyleContainer); }
            set { Set(PropertyIds.CheckinStyleContainer, value); }
        }

        /// <summary>A new record of the style's type and container holding the document, titled after its file.</summary>
        public Record SetupNewRecord(InputDocument document)
        {
            var recordType = RecordType;
            if (recordType == null)
                throw new TrimException(MessageIds.LogRecordTypeRequired);
            var record = new Record(recordType);
            var container = Container;
            if (container != null)
                record.SetContainer(container, false);
            if (document != null)
            {
                record.Title = Path.GetFileNameWithoutExtension(document.FileName);
                record.SetDocument(document, false, false, null);
            }
            return record;
        }

        /// <summary>The style's place of the type and id, made when there is none.</summary>
        public CheckinPlace FindOrCreatePlace(CheckinPlaceTypes placeType, string placeId)
        {
            if (IsNew)
                throw new TrimException("The check-in style must be saved first.");
            return ObjectSupport.All<CheckinPlace>(Database).FirstOrDefault(p =>
                    ObjectSupport.Same(p.CheckinAs, this) && p.PlaceType == placeType && p.PlaceId == placeId)
                ?? new CheckinPlace(this, placeType, placeId);
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>A folder or mailbox documents are checked in from, with the style they are checked in as.</summary>
    public class CheckinPlace : TrimMainObject
    {
        CheckinPlace() { }

        internal CheckinPlace(CheckinStyle style, CheckinPlaceTypes placeType, string placeId) : base(style.Database)
        {
            Set(PropertyIds.CheckinPlaceCheckinAs, style);
            Set(PropertyIds.CheckinPlacePlaceType, placeType);
            Set(PropertyIds.CheckinPlacePlaceId, placeId);
            Name = placeId;
        }

        public CheckinStyle CheckinAs => Get<CheckinStyle>(PropertyIds.CheckinPlaceCheckinAs);
        public CheckinPlaceTypes PlaceType => Get<CheckinPlaceTypes>(PropertyIds.CheckinPlacePlaceType);
        public string PlaceId => Get<string>(PropertyIds.CheckinPlacePlaceId);
    }

    /// <summary>A retention schedule; records and classifications refer to it.</summary>
    public class Schedule : TrimMainObject, ITrimNotes
    {
        Schedule() { }

        public Schedule(Database database) : base(database)
        {
            IsActive = true;
        }

        public bool IsActive
        {
            get { return Get<bool>(PropertyIds.ScheduleIsActive); }
            private set { Set(PropertyIds.ScheduleIsActive, value); }
        }

        readonly List<TrimMainObject> _changed = new List<TrimMainObject>();

        public override void Save()
        {
            base.Save();
            foreach (var obj in _changed)
                obj.Save();
            _changed.Clear();
        }

        /// <summary>Points the records and classifications that use this schedule at the replacement.</summary>
        public void ReplaceReferences(Schedule replacement, bool makeScheduleInactive, bool replaceOnAlreadyArchivedRecords)
        {
            ObjectSupport.Require(replacement, "A replacement schedule");
            if (ObjectSupport.Same(replacement, this))
                throw new TrimException("A schedule cannot replace itself.");
            if (!IsNew)
            {
                foreach (var record in ObjectSupport.All<Record>(Database).Where(r => ObjectSupport.Same(r.RetentionSchedule, this)))
                {
                    if (record.Disposition != DisposalType.None && !replaceOnAlreadyArchivedRecords)
                        continue;
                    record.RetentionSchedule = replacement;
                    _changed.Add(record);
                }
                foreach (var classification in ObjectSupport.All<Classification>(Database).Where(c => ObjectSupport.Same(c.RetentionSchedule, this)))
                {
                    classification.RetentionSchedule = replacement;
                    _changed.Add(classification);
                }
            }
            if (makeScheduleInactive)
                IsActive = false;
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>An event (once or recurring) retention periods count from.</summary>
    public class ArchiveEvent : TrimMainObject, ITrimNotes
    {
        ArchiveEvent() { }

        public ArchiveEvent(Database database, ArchiveEventOccurrenceType occurrenceType) : base(database)
        {
            Set(PropertyIds.ArchiveEventOccurrenceType, occurrenceType);
        }

        public ArchiveEventOccurrenceType OccurrenceType => Get<ArchiveEventOccurrenceType>(PropertyIds.ArchiveEventOccurrenceType);

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.ArchiveEventOccurrence ? new ArchiveEventOccurrences(this) : base.NewChildList(childType);

        public ArchiveEventOccurrences ChildOccurrences => (ArchiveEventOccurrences)GetChildObjectList(BaseObjectTypes.ArchiveEventOccurrence);

        public ArchiveEventOccurrence NewOccurrence() => NewOccurrence(ObjectSupport.Now());

        public ArchiveEventOccurrence NewOccurrence(TrimDateTime occurrenceDate) => NewOccurrence(occurrenceDate, null);

        public ArchiveEventOccurrence NewOccurrence(TrimDateTime occurrenceDate, string notes)
        {
            if (OccurrenceType == ArchiveEventOccurrenceType.Once && ChildOccurrences.Count > 0)
                throw new TrimException("The archive event " + NameString + " occurs only once.");
            return ChildOccurrences.New(ObjectSupport.IsSet(occurrenceDate) ? occurrenceDate : ObjectSupport.Now(), notes);
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    public class ArchiveEventOccurrence : TrimChildObject
    {
        public TrimDateTime OccurrenceDate
        {
            get { return Get<TrimDateTime>(PropertyIds.ArchiveEventOccurrenceOccurrenceDate) ?? new TrimDateTime(); }
            internal set { Set(PropertyIds.ArchiveEventOccurrenceOccurrenceDate, value); }
        }

        public string Notes
        {
            get { return Get<string>(PropertyIds.ArchiveEventOccurrenceNotes); }
            set { Set(PropertyIds.ArchiveEventOccurrenceNotes, value); }
        }

        public override string NameString => OccurrenceDate.ToString();
    }

    public class ArchiveEventOccurrences : TrimChildObjectList
    {
        internal ArchiveEventOccurrences(ArchiveEvent owner) : base(owner, BaseObjectTypes.ArchiveEventOccurrence) { }

        internal ArchiveEventOccurrence New(TrimDateTime date, string notes) => Add(new ArchiveEventOccurrence { OccurrenceDate = date, Notes = notes });
    }

    /// <summary>An item of a document library kept in step with records.</summary>
    public class SharePointItem : TrimMainObject
    {
        SharePointItem() { }

        public SharePointItem(Database database) : base(database) { }

        /// <summary>Set while the item's changes are still to be taken in.</summary>
        public bool NeedsSynchronization
        {
            get { return Get<bool>(PropertyIds.SharePointItemNeedsSynchronization); }
            set { Set(PropertyIds.SharePointItemNeedsSynchronization, value); }
        }

        public void ResetSynchronizationFlag()
        {
            NeedsSynchronization = false;
        }
    }

    public class ScheduledTask : TrimMainObject
    {
        ScheduledTask() { }

        public ScheduledTask(Database database) : base(database) { }

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.ScheduledTaskHistory ? new ScheduledTaskHistorys(this) : base.NewChildList(childType);

        public ScheduledTaskHistorys ChildHistorys => (ScheduledTaskHistorys)GetChildObjectList(BaseObjectTypes.ScheduledTaskHistory);
    }

    /// <summary>One run of a scheduled task; its notes are the run's details.</summary>
    public class ScheduledTaskHistory : TrimChildObject, ITrimNotes
    {
        public TrimDateTime DateRun
        {
            get { return Get<TrimDateTime>(PropertyIds.ScheduledTaskHistoryDateRun) ?? new TrimDateTime(); }
            internal set { Set(PropertyIds.ScheduledTaskHistoryDateRun, value); }
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    public class ScheduledTaskHistorys : TrimChildObjectList
    {
        internal ScheduledTaskHistorys(ScheduledTask owner) : base(owner, BaseObjectTypes.ScheduledTaskHistory) { }

        public new ScheduledTaskHistory New() => Add(new ScheduledTaskHistory { DateRun = ObjectSupport.Now() });
    }

    /// <summary>A letter, fax or e-mail to or from locations.</summary>
    public class Communication : TrimMainObject, ITrimNotes
    {
        Communication() { }

        public Communication(Database database) : base(database) { }

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.CommunicationDetail ? new CommunicationDetails(this) : base.NewChildList(childType);

        public CommunicationDetails ChildDetails => (CommunicationDetails)GetChildObjectList(BaseObjectTypes.CommunicationDetail);

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>A sender or receiver of a communication.</summary>
    public class CommunicationDetail : TrimChildObject
    {
        public Location Location
        {
            get { return Get<Location>(PropertyIds.CommunicatorIn); }
            internal set { Set(PropertyIds.CommunicatorIn, value); }
        }

        public SnapAddressType AddressType
        {
            get { return Get<SnapAddressType>(PropertyIds.CommunicationDetailAddressType); }
            internal set { Set(PropertyIds.CommunicationDetailAddressType, value); }
        }

        public CommunicatorType Direction
        {
            get { return Get<CommunicatorType>(PropertyIds.CommunicationDetailDirection); }
            internal set { Set(PropertyIds.CommunicationDetailDirection, value); }
        }

        public string Reference
        {
            get { return Get<string>(PropertyIds.CommunicationDetailReference); }
            set { Set(PropertyIds.CommunicationDetailReference, value); }
        }

        public override string NameString => Direction + ": " + Location?.NameString;
    }

    public class CommunicationDetails : TrimChildObjectList
    {
        internal CommunicationDetails(Communication owner) : base(owner, BaseObjectTypes.CommunicationDetail) { }

        public CommunicationDetail NewCommunicator(Location location, SnapAddressType addressType, CommunicatorType direction, string reference) =>
            Add(new CommunicationDetail { Location = ObjectSupport.Require(location, "A location"), AddressType = addressType, Direction = direction, Reference = reference });
    }

    /// <summary>A jurisdiction, made of member jurisdictions.</summary>
    public class Jurisdiction : TrimMainObject, ITrimNotes
    {
        Jurisdiction() { }

        public Jurisdiction(Database database) : base(database) { }

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.JurisdictionMember ? new JurisdictionMembers(this) : base.NewChildList(childType);

        public JurisdictionMembers ChildMembers => (JurisdictionMembers)GetChildObjectList(BaseObjectTypes.JurisdictionMember);

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    public class JurisdictionMember : TrimChildObject
    {
        public Jurisdiction Jurisdiction
        {
            get { return Get<Jurisdiction>(PropertyIds.JurisdictionMemberJurisdiction); }
            internal set { Set(PropertyIds.JurisdictionMemberJurisdiction, value); }
        }

        public override string NameString => Jurisdiction?.NameString ?? string.Empty;
    }

    public class JurisdictionMembers : TrimChildObjectList
    {
        internal JurisdictionMembers(Jurisdiction owner) : base(owner, BaseObjectTypes.JurisdictionMember) { }

        public JurisdictionMember New(Jurisdiction member)
        {
            ObjectSupport.Require(member, "A jurisdiction");
            if (ObjectSupport.Same(member, Owner))
                throw new TrimException("A jurisdiction cannot be a member of itself.");
            return Add(new JurisdictionMember { Jurisdiction = member });
        }
    }

    /// <summary>A search kept under a name; its search is kept as the search's XML.</summary>
    public class SavedSearch : TrimMainObject, ITrimNotes
    {
        SavedSearch() { }

        public SavedSearch(Database database, BaseObjectTypes objectType) : this(database, objectType, false) { }

        public SavedSearch(Database database, BaseObjectTypes objectType, bool isGrouping) : base(database)
        {
            Set(PropertyIds.SavedSearchObjectType, objectType);
            Set(PropertyIds.SavedSearchIsGrouping, isGrouping);
            new TrimMainObjectSearch(database, objectType).SaveTo(this);
        }

        public SavedSearch(Database database, long uri) : base(database)
        {
            Uri = new TrimURI(uri);
            if (database.FindTrimObjectByUri(BaseObjectTypes.SavedSearch, uri) == null)
                throw new TrimException("There is no saved search with the uri " + uri + ".");
            Refresh();
        }

        public SavedSearch(Database database, TrimURI uri) : this(database, uri.Value) { }

        public BaseObjectTypes ObjectType => Get<BaseObjectTypes>(PropertyIds.SavedSearchObjectType);

        public bool IsGrouping => Get<bool>(PropertyIds.SavedSearchIsGrouping);

        public TrimMainObjectSearch GetSearch() => new TrimMainObjectSearch(this);

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>A search form: the XML of its pages, for objects of one type.</summary>
    public class SearchForm : TrimMainObject
    {
        SearchForm() { }

        public SearchForm(Database database) : base(database) { }

        public string Definition
        {
            get { return Get<string>(PropertyIds.SearchFormDefinition); }
            set { Set(PropertyIds.SearchFormDefinition, value); }
        }

        public BaseObjectTypes ObjectType
        {
            get { return Get<BaseObjectTypes>(PropertyIds.SearchFormObjectType, BaseObjectTypes.Record); }
            set { Set(PropertyIds.SearchFormObjectType, value); }
        }
    }

    /// <summary>A list of values a user field may take; its items are LookupItems.</summary>
    public class LookupSet : TrimMainObject
    {
        LookupSet() { }

        public LookupSet(Database database) : base(database) { }
    }

    /// <summary>A value of a lookup set, possibly under another item.</summary>
    public class LookupItem : TrimMainObject, ITrimNotes
    {
        LookupItem() { }

        public LookupItem(LookupSet lookupSet) : base(ObjectSupport.Require(lookupSet, "A lookup set").Database)
        {
            Set(PropertyIds.LookupItemLookupSet, lookupSet);
        }

        public LookupSet LookupSet => Get<LookupSet>(PropertyIds.LookupItemLookupSet);

        public LookupItem Parent => Get<LookupItem>(PropertyIds.LookupItemParent);

        public override bool PossiblyHasSubordinates => !IsNew && ObjectSupport.All<LookupItem>(Database).Any(i => ObjectSupport.Same(i.Parent, this));

        /// <summary>A new item of the same set under this one.</summary>
        public LookupItem NewLowerLevel()
        {
            if (IsNew)
                throw new TrimException("The lookup item must be saved first.");
            var item = new LookupItem(LookupSet);
            item.Set(PropertyIds.LookupItemParent, this);
            return item;
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    /// <summary>An entry of the audit history: something done to an object (or a search run).</summary>
    public class History : TrimMainObject
    {
        History() { }

        public History(Database database) : base(database)
        {
            Date = ObjectSupport.Now();
            Location = database.CurrentUser;
            Login = database.CurrentUser?.LogsInAs;
        }

        /// <summary>A new entry about the object, by the current user, now.</summary>
        internal static History New(TrimMainObject subject, string description)
        {
            var history = new History(subject.Database) { Description = description };
            history.Set(PropertyIds.HistoryObjectType, subject.TrimType);
            history.Set(PropertyIds.HistoryObjectUri, subject.Uri.Value);
            return history;
        }

        public BaseObjectTypes ObjectType => Get<BaseObjectTypes>(PropertyIds.HistoryObjectType);
        public long ObjectUri => Get<long>(PropertyIds.HistoryObjectUri);

        public string Description
        {
            get { return Get<string>(PropertyIds.HistoryDescription); }
            set { Set(PropertyIds.HistoryDescription, value); }
        }

        public Events EventType
        {
            get { return Get<Events>(PropertyIds.HistoryEventType); }
            set { Set(PropertyIds.HistoryEventType, value); }
        }

        public TrimDateTime Date
        {
            get { return Get<TrimDateTime>(PropertyIds.HistoryDate) ?? new TrimDateTime(); }
            set { Set(PropertyIds.HistoryDate, value); }
        }

        public string Login
        {
            get { return Get<string>(PropertyIds.HistoryLogin); }
            set { Set(PropertyIds.HistoryLogin, value); }
        }

        public Location Location
        {
            get { return Get<Location>(PropertyIds.HistoryLocation); }
            set { Set(PropertyIds.HistoryLocation, value); }
        }

        public bool IsSecurityViolation
        {
            get { return Get<bool>(PropertyIds.HistoryIsSecurityViolation); }
            set { Set(PropertyIds.HistoryIsSecurityViolation, value); }
        }

        public override string NameString => Date + " " + Description;

        /// <summary>True for an entry that records a search; Search gives it back.</summary>
        public bool IsSearch => Named.ContainsKey(TrimMainObjectSearch.XmlKey);

        public TrimMainObjectSearch Search => IsSearch ? TrimMainObjectSearch.LoadFrom(this, Database) : null;
    }

    /// <summary>A record's document taken out to work on away from the server.</summary>
    public class OfflineRecord : TrimMainObject
    {
        OfflineRecord() { }

        public OfflineRecord(Database database) : base(database) { }

        public string FullFileName
        {
            get { return Get<string>(PropertyIds.OfflineRecordFullFileName); }
            set { Set(PropertyIds.OfflineRecordFullFileName, value); }
        }

        /// <summary>Whether the file is checked in by itself when it changes.</summary>
        public bool AutoCheckin
        {
            get { return Get<bool>(PropertyIds.OfflineRecordAutoCheckin); }
            set { Set(PropertyIds.OfflineRecordAutoCheckin, value); }
        }

        public long? RecordUri
        {
            get { return Get<long?>(PropertyIds.OfflineRecordRecordUri); }
            set { Set(PropertyIds.OfflineRecordRecordUri, value); }
        }

        /// <summary>Turns AutoCheckin off and stores that.</summary>
        public void ClearAutoCheckinStatus()
        {
            AutoCheckin = false;
            Save();
        }
    }

    public class SecurityLevel : TrimMainObject
    {
        SecurityLevel() { }

        public SecurityLevel(Database database) : base(database) { }

        public string Abbreviation
        {
            get { return Get<string>(PropertyIds.SecurityLevelAbbreviation); }
            set { Set(PropertyIds.SecurityLevelAbbreviation, value); }
        }

        public int LevelNumber
        {
            get { return Get<int>(PropertyIds.SecurityLevelLevelNumber); }
            set { Set(PropertyIds.SecurityLevelLevelNumber, value); }
        }
    }

    public class SecurityCaveat : TrimMainObject
    {
        SecurityCaveat() { }

        public SecurityCaveat(Database database) : base(database) { }

        public string Abbreviation
        {
            get { return Get<string>(PropertyIds.SecurityCaveatAbbreviation); }
            set { Set(PropertyIds.SecurityCaveatAbbreviation, value); }
        }

        public int CaveatNumber
        {
            get { return Get<int>(PropertyIds.SecurityCaveatCaveatNumber); }
            set { Set(PropertyIds.SecurityCaveatCaveatNumber, value); }
        }
    }

    /// <summary>A place (shelf, room ...) records are kept in.</summary>
    public class Space : TrimMainObject
    {
        Space() { }

        public Space(Database database) : base(database) { }
    }

    /// <summary>An invitation of a location to a meeting.</summary>
    public class MeetingInvitation : TrimChildObject, ITrimNotes
    {
        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    public class ExternalWorkflow : TrimMainObject, ITrimNotes
    {
        ExternalWorkflow() { }

        public ExternalWorkflow(Database database) : base(database) { }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    public class AgendaItemType : TrimMainObject
    {
        AgendaItemType() { }

        public AgendaItemType(Database database) : base(database) { }
    }

    // The other kinds of main object: named things with nothing of their own that the service uses.

    public class Alert : TrimMainObject { Alert() { } public Alert(Database database) : base(database) { } }
    public class AgendaItem : TrimMainObject { AgendaItem() { } public AgendaItem(Database database) : base(database) { } }
    public class AutoPartRule : TrimMainObject { AutoPartRule() { } public AutoPartRule(Database database) : base(database) { } }
    public class DocumentQueue : TrimMainObject { DocumentQueue() { } public DocumentQueue(Database database) : base(database) { } }
    public class ExternalWorkflowTask : TrimMainObject { ExternalWorkflowTask() { } public ExternalWorkflowTask(Database database) : base(database) { } }
    public class ExternalWorkflowType : TrimMainObject { ExternalWorkflowType() { } public ExternalWorkflowType(Database database) : base(database) { } }
    public class HtmlLayout : TrimMainObject { HtmlLayout() { } public HtmlLayout(Database database) : base(database) { } }
    public class MailTemplate : TrimMainObject { MailTemplate() { } public MailTemplate(Database database) : base(database) { } }
    public class Meeting : TrimMainObject { Meeting() { } public Meeting(Database database) : base(database) { } }
    public class MeetingType : TrimMainObject { MeetingType() { } public MeetingType(Database database) : base(database) { } }
    public class MetadataRule : TrimMainObject { MetadataRule() { } public MetadataRule(Database database) : base(database) { } }
    public class MinuteItem : TrimMainObject { MinuteItem() { } public MinuteItem(Database database) : base(database) { } }
    public class MinuteItemType : TrimMainObject { MinuteItemType() { } public MinuteItemType(Database database) : base(database) { } }
    public class Notification : TrimMainObject { Notification() { } public Notification(Database database) : base(database) { } }
    public class Report : TrimMainObject { Report() { } public Report(Database database) : base(database) { } }
    public class ReportBitmap : TrimMainObject { ReportBitmap() { } public ReportBitmap(Database database) : base(database) { } }
    public class SecurityGuide : TrimMainObject { SecurityGuide() { } public SecurityGuide(Database database) : base(database) { } }
    public class StopWord : TrimMainObject { StopWord() { } public StopWord(Database database) : base(database) { } }
    public class TodoItem : TrimMainObject { TodoItem() { } public TodoItem(Database database) : base(database) { } }
    public class Word : TrimMainObject { Word() { } public Word(Database database) : base(database) { } }
    public class WorkingCopy : TrimMainObject { WorkingCopy() { } public WorkingCopy(Database database) : base(database) { } }
    public class ZipCode : TrimMainObject { ZipCode() { } public ZipCode(Database database) : base(database) { } }
}
