// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    public class Record : TrimMainObject, ITrimAccessControl, ITrimLabels, ITrimNotes, ITrimUserFields, ITrimSecurity, ITrimDocument
    {
        Record() { }

        public Record(RecordType recordType) : base(ObjectSupport.Require(recordType, "A record type").Database)
        {
            RecordType = recordType;
            var user = Database.CurrentUser;
            Creator = user;
            HomeLocation = user;
            Set(PropertyIds.RecordAssignee, user);
            DateCreated = ObjectSupport.Now();
            if (recordType.StoreType == UseStoreType.UseSpecific)
                Store = recordType.Store;
        }

        public Record(Database database, long uri) : base(database)
        {
            Uri = new TrimURI(uri);
            if (Database.FindTrimObjectByUri(BaseObjectTypes.Record, uri) == null)
                throw new TrimException("There is no record with the uri " + uri + ".");
            Refresh();
        }

        // Objects an action changed besides the record itself (actions, contents, history): they are
        // saved with the record.
        readonly List<TrimMainObject> _pending = new List<TrimMainObject>();
        readonly List<TrimMainObject> _pendingDeletes = new List<TrimMainObject>();

        void pending(TrimMainObject obj)
        {
            _pending.RemoveAll(o => ReferenceEquals(o, obj) || (!o.IsNew && ObjectSupport.Same(o, obj)));
            _pending.Add(obj);
        }

        /// <summary>Stores the record (numbering a new one) and the objects its actions changed.</summary>
        public override void Save()
        {
            Set(PropertyIds.RecordDateModified, ObjectSupport.Now());
            base.Save();
            if (string.IsNullOrEmpty(Number))
            {
                Number = Uri.Value.ToString();
                base.Save();
            }
            foreach (var obj in _pending)
            {
                (obj as RecordAction)?.BelongsTo(this);
                obj.Save();
            }
            foreach (var obj in _pendingDeletes)
                obj.Delete();
            _pending.Clear();
            _pendingDeletes.Clear();
        }

        public override void Refresh()
        {
            _pending.Clear();
            _pendingDeletes.Clear();
            base.Refresh();
        }

        #region properties

        public string Title
        {
            get { return Get<string>(PropertyIds.RecordTitle); }
            set { Set(PropertyIds.RecordTitle, value); }
        }

        public override string Name
        {
            get { return Title; }
            set { Title = value; }
        }

        public override string NameString => string.IsNullOrEmpty(Number) ? Title ?? string.Empty : Number + ": " + Title;

        public string Number
        {
            get { return Get<string>(PropertyIds.RecordNumber); }
            set { Set(PropertyIds.RecordNumber, value); }
        }

        public RecordType RecordType
        {
            get { return Get<RecordType>(PropertyIds.RecordRecordType); }
            set { Set(PropertyIds.RecordRecordType, value); }
        }

        public Record Container
        {
            get { return Get<Record>(PropertyIds.RecordContainer); }
            set { Set(PropertyIds.RecordContainer, value); }
        }

        public Schedule RetentionSchedule
        {
            get { return Get<Schedule>(PropertyIds.RecordRetentionSchedule); }
            set { Set(PropertyIds.RecordRetentionSchedule, value); }
        }

        public Classification Classification
        {
            get { return Get<Classification>(PropertyIds.RecordClassification); }
            set { Set(PropertyIds.RecordClassification, value); }
        }

        public TrimDateTime DateCreated
        {
            get { return Get<TrimDateTime>(PropertyIds.RecordDateCreated) ?? new TrimDateTime(); }
            set { Set(PropertyIds.RecordDateCreated, value); }
        }

        /// <summary>When the record or its document last changed.</summary>
        public TrimDateTime DateModified => Get<TrimDateTime>(PropertyIds.RecordDateModified) ?? DateCreated;

        public Location Creator
        {
            get { return Get<Location>(PropertyIds.RecordCreator); }
            private set { Set(PropertyIds.RecordCreator, value); }
        }

        public Location HomeLocation
        {
            get { return Get<Location>(PropertyIds.RecordHomeLocation); }
            private set { Set(PropertyIds.RecordHomeLocation, value); }
        }

        public Space HomeSpace => Get<Space>(PropertyIds.RecordHomeSpace);

        /// <summary>Where the record is now; null while it is missing.</summary>
        public Location Assignee => Get<Location>(PropertyIds.RecordAssignee);

        public RecLocSubTypes AssigneeStatus
        {
            get
            {
                if (Get<bool>(PropertyIds.RecordIsMissing))
                    return RecLocSubTypes.Missing;
                var assignee = Assignee;
                if (assignee == null && Container != null)
                    return RecLocSubTypes.InContainer;
                return ObjectSupport.Same(assignee, HomeLocation) ? RecLocSubTypes.Same : RecLocSubTypes.Other;
            }
        }

        public TrimDateTime DueForReturnOn => Get<TrimDateTime>(PropertyIds.RecordDueForReturnOn) ?? new TrimDateTime();

        public Record Client => Get<Record>(PropertyIds.RecordClient);

        public Record Matter => Get<Record>(PropertyIds.RecordMatter);

        public ElectronicStore Store
        {
            get { return Get<ElectronicStore>(PropertyIds.RecordStore); }
            private set { Set(PropertyIds.RecordStore, value); }
        }

        public string StoreId => Get<string>(PropertyIds.RecordStoreId);

        public DocumentReviewStates ReviewState
        {
            get { return Get<DocumentReviewStates>(PropertyIds.RecordReviewState); }
            set { Set(PropertyIds.RecordReviewState, value); }
        }

        public bool IsFinal => Get<bool>(PropertyIds.RecordIsFinal);

        public bool IsInRecycleBin => Get<bool>(PropertyIds.RecordIsInRecycleBin);

        public string RecycleBinReason => Get<string>(PropertyIds.RecordRecycleBinReason);

        /// <summary>How the record was disposed of; None while it is not.</summary>
        public DisposalType Disposition => Get<DisposalType>(PropertyIds.RecordDisposition);

        public TrimDateTime DateDisposed => Get<TrimDateTime>(PropertyIds.RecordDateDisposed) ?? new TrimDateTime();

        /// <summary>When the record last moved to its current location.</summary>
        public TrimDateTime DateAssigned => Get<TrimDateTime>(PropertyIds.RecordDateAssigned) ?? new TrimDateTime();

        /// <summary>Clear while the record is active.</summary>
        public TrimDateTime DateInactive => Get<TrimDateTime>(PropertyIds.RecordDateInactive) ?? new TrimDateTime();

        /// <summary>Clear while the record is open.</summary>
        public TrimDateTime DateClosed => Get<TrimDateTime>(PropertyIds.RecordDateClosed) ?? new TrimDateTime();

        public string ExternalShareUrl => GetNamed<string>(nameof(ExternalShareUrl));

        public string Authors => string.Join("; ", ChildLocations.OfType<RecordLocation>()
            .Where(l => l.TypeOfContact == ContactType.Author).Select(l => l.NameString));

        /// <summary>The Uris of the record's open requests, comma separated (empty when there are none).</summary>
        public string Requests => string.Join(",", openRequests().Select(r => r.Uri.Value));

        IEnumerable<Request> openRequests() =>
            ObjectSupport.All<Request>(Database).Where(r => ObjectSupport.Same(r.Record, this) && !r.IsComplete);

        /// <summary>The locations kept from seeing the record.</summary>
        public LocationList Exclusions
        {
            get
            {
                var list = new LocationList();
                foreach (var uri in GetNamed<long[]>(nameof(Exclusions)) ?? new long[0])
                {
                    var location = Database.FindTrimObjectByUri(BaseObjectTypes.Location, uri) as Location;
                    if (location != null)
                        list.Add(location);
                }
                return list;
            }
            set { SetNamed(nameof(Exclusions), value == null ? new long[0] : value.Where(l => l != null && !l.IsNew).Select(l => l.Uri.Value).ToArray()); }
        }

        public override bool PossiblyHasSubordinates => Contents().Any();

        protected override string VerifyProblem()
        {
            if (RecordType == null)
                return TrimApplicationBase.GetMessage(MessageIds.LogRecordTypeRequired);
            if (string.IsNullOrWhiteSpace(Title))
                return "A record needs a title.";
            return null;
        }

        /// <summary>True for a new record whose title is still to be entered.</summary>
        public bool NeedsDataEntryForm => string.IsNullOrWhiteSpace(Title);

        #endregion

        #region child lists

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType)
        {
            switch (childType)
            {
                case BaseObjectTypes.RecordRevision: return new RecordRevisions(this);
                case BaseObjectTypes.Rendition: return new RecordRenditions(this);
                case BaseObjectTypes.RecordLocation: return new RecordLocations(this);
                case BaseObjectTypes.Keyword: return new RecordKeywords(this);
                case BaseObjectTypes.Jurisdiction: return new RecordJurisdictions(this);
                case BaseObjectTypes.RecordRelation: return new RecordRelationships(this);
                case BaseObjectTypes.RecordClientMatterParty: return new RecordClientMatterParties(this);
                case BaseObjectTypes.RecordClientMatterRole: return new RecordClientMatterRoles(this);
                default: return base.NewChildList(childType);
            }
        }

        public RecordRevisions ChildRevisions => (RecordRevisions)GetChildObjectList(BaseObjectTypes.RecordRevision);
        public RecordRenditions ChildRenditions => (RecordRenditions)GetChildObjectList(BaseObjectTypes.Rendition);
        public RecordLocations ChildLocations => (RecordLocations)GetChildObjectList(BaseObjectTypes.RecordLocation);
        public RecordKeywords ChildKeywords => (RecordKeywords)GetChildObjectList(BaseObjectTypes.Keyword);
        public RecordJurisdictions ChildJurisdictions => (RecordJurisdictions)GetChildObjectList(BaseObjectTypes.Jurisdiction);
        public RecordRelationships ChildRelationships => (RecordRelationships)GetChildObjectList(BaseObjectTypes.RecordRelation);
        public RecordClientMatterParties ChildClientMatterParties => (RecordClientMatterParties)GetChildObjectList(BaseObjectTypes.RecordClientMatterParty);
        public RecordClientMatterRoles ChildClientMatterRoles => (RecordClientMatterRoles)GetChildObjectList(BaseObjectTypes.RecordClientMatterRole);

        #endregion

        #region state actions

        public void AddToRecycleBin(string reason)
        {
            Set(PropertyIds.RecordIsInRecycleBin, true);
            Set(PropertyIds.RecordRecycleBinReason, reason);
        }

        public void RestoreFromRecycleBin()
        {
            Set(PropertyIds.RecordIsInRecycleBin, false);
            Set(PropertyIds.RecordRecycleBinReason, null);
        }

        public void NotifyExternallyShared(ShareDetails shareDetails)
        {
            ObjectSupport.Require(shareDetails, "The share details");
            SetNamed(nameof(ExternalShareUrl), shareDetails.Url);
            SetNamed("SharedWith", shareDetails.SharedWith);
            pending(History.New(this, "Shared externally" + (string.IsNullOrEmpty(shareDetails.SharedWith) ? "" : " with " + shareDetails.SharedWith)));
        }

        public string GetExternalShareURL() => ExternalShareUrl ?? string.Empty;

        public void SetAsFinal(bool removeOldRevisions)
        {
            Set(PropertyIds.RecordIsFinal, true);
            if (removeOldRevisions)
                ChildRevisions.Clear();
        }

        public void SetAsDraft()
        {
            Set(PropertyIds.RecordIsFinal, false);
        }

        public bool CanDispose(DisposalType disposalType)
        {
            ErrorMessage = null;
            if (disposalType == DisposalType.None)
                ErrorMessage = "A disposal type is required.";
            else if (Disposition != DisposalType.None)
                ErrorMessage = "The record has already been disposed of (" + Disposition + ").";
            else if (IsCheckedOut)
                ErrorMessage = "The record is checked out.";
            else if (ObjectSupport.All<Hold>(Database).Any(h => h.Contains(this)))
                ErrorMessage = "The record is on hold.";
            return ErrorMessage == null;
        }

        public void Dispose(MethodOfDisposal methodOfDisposal, bool continueOnError)
        {
            if (!CanDispose((DisposalType)methodOfDisposal))
                throw new TrimException(ErrorMessage);
            Set(PropertyIds.RecordDisposition, (DisposalType)methodOfDisposal);
            Set(PropertyIds.RecordDateDisposed, ObjectSupport.Now());
        }

        public bool CanUndispose()
        {
            ErrorMessage = Disposition == DisposalType.None ? "The record has not been disposed of." : null;
            return ErrorMessage == null;
        }

        public void Undispose(bool continueOnError)
        {
            if (!CanUndispose())
                throw new TrimException(ErrorMessage);
            Set(PropertyIds.RecordDisposition, DisposalType.None);
            Set(PropertyIds.RecordDateDisposed, null);
        }

        public bool CanMakeActive()
        {
            ErrorMessage = ObjectSupport.IsSet(DateInactive) ? null : "The record is already active.";
            return ErrorMessage == null;
        }

        public bool CanMakeInactive() => CanMakeInactive(ObjectSupport.Now());

        public bool CanMakeInactive(TrimDateTime inactiveDate)
        {
            ErrorMessage = null;
            if (ObjectSupport.IsSet(DateInactive))
                ErrorMessage = "The record is already inactive.";
            else if (Disposition != DisposalType.None)
                ErrorMessage = "The record has been disposed of.";
            return ErrorMessage == null;
        }

        public void MakeActive(bool continueOnError)
        {
            if (!CanMakeActive())
                throw new TrimException(ErrorMessage);
            Set(PropertyIds.RecordDateInactive, null);
        }

        public void MakeInactive(bool continueOnError) => MakeInactive(ObjectSupport.Now(), continueOnError);

        public void MakeInactive(TrimDateTime inactiveDate, bool continueOnError)
        {
            var date = ObjectSupport.IsSet(inactiveDate) ? inactiveDate : ObjectSupport.Now();
            if (!CanMakeInactive(date))
                throw new TrimException(ErrorMessage);
            Set(PropertyIds.RecordDateInactive, date);
        }

        public void RestartDocumentReview(bool setToReviewed, bool clearReviewerFlags)
        {
            ReviewState = setToReviewed ? DocumentReviewStates.Reviewed : DocumentReviewStates.UnderReview;
            if (clearReviewerFlags)
                SetNamed("ReviewedBy", null);
        }

        /// <summary>Closes the record; with EncloseContents the records it contains are closed too.</summary>
        public bool CloseRecord(CloseRecordOptions options)
        {
            options = options ?? new CloseRecordOptions();
            var log = new List<string>();
            ErrorMessage = null;
            if (ObjectSupport.IsSet(DateClosed))
            {
                ErrorMessage = "The record " + NameString + " is already closed.";
                log.Add(ErrorMessage);
            }
            else
            {
                var date = ObjectSupport.IsSet(options.SpecificCloseDate) ? options.SpecificCloseDate : ObjectSupport.Now();
                Set(PropertyIds.RecordDateClosed, date);
                if (!options.LogErrorsOnly)
                    log.Add("Closed " + NameString);
                foreach (var content in Contents())
                {
                    if (options.EncloseContents && !ObjectSupport.IsSet(content.DateClosed))
                    {
                        content.Set(PropertyIds.RecordDateClosed, date);
                        if (!options.LogErrorsOnly)
                            log.Add("Closed " + content.NameString);
                    }
                    if (options.FinalizeContents)
                        content.SetAsFinal(options.PurgeContentRevisions);
                    else if (options.PurgeContentRevisions)
                        content.ChildRevisions.Clear();
                    pending(content);
                }
            }
            writeLog(options.LogFileName, log);
            return ErrorMessage == null || options.ContinueOnError;
        }

        public bool ReopenRecord(ReopenRecordOptions options)
        {
            options = options ?? new ReopenRecordOptions();
            var log = new List<string>();
            ErrorMessage = null;
            if (!ObjectSupport.IsSet(DateClosed))
            {
                ErrorMessage = "The record " + NameString + " is not closed.";
                log.Add(ErrorMessage);
            }
            else
            {
                Set(PropertyIds.RecordDateClosed, null);
                if (!options.LogErrorsOnly)
                    log.Add("Reopened " + NameString);
            }
            writeLog(options.LogFileName, log);
            return ErrorMessage == null || options.ContinueOnError;
        }

        /// <summary>The log named in the options is made even when it has no lines (errors only, none found).</summary>
        static void writeLog(string path, List<string> lines)
        {
            if (!string.IsNullOrEmpty(path))
                File.AppendAllLines(path, lines);
        }

        /// <summary>The records whose container this record is.</summary>
        internal IEnumerable<Record> Contents() =>
            IsNew ? Enumerable.Empty<Record>() : ObjectSupport.All<Record>(Database).Where(r => ObjectSupport.Same(r.Container, this));

        public void NotifyViewed()
        {
            if (!IsNew)
                History.New(this, "Viewed").Save();
        }

        #endregion

        #region locations, contacts, links

        public void SetContainer(Record newContainer, bool setCurrentLocationToHome)
        {
            ObjectSupport.Require(newContainer, MessageIds.onDatabaseFolderParentColl);
            if (ObjectSupport.Same(newContainer, this))
                throw new TrimException("A record cannot contain itself.");
            noteRemovalFromContainer();
            Container = newContainer;
            if (setCurrentLocationToHome)
                SetCurrentLocationAtHome();
        }

        public void RemoveFromContainer(Location newHomeLocation)
        {
            ObjectSupport.Require(newHomeLocation, MessageIds.onDatabaseFolderLocation);
            noteRemovalFromContainer();
            Container = null;
            SetHomeLocation(newHomeLocation);
            SetAssignee(newHomeLocation);
        }

        void noteRemovalFromContainer()
        {
            if (Container != null)
            {
                SetNamed("PreviousContainer", Container.Uri.Value);
                SetNamed("DateRemovedFromContainer", ObjectSupport.Now());
            }
        }

        /// <summary>The records taken out of this container since the date.</summary>
        public IEnumerable<TrimURI> GetContentRemovals(TrimDateTime since)
        {
            var from = ObjectSupport.IsSet(since) ? since.ToDateTime() : DateTime.MinValue;
            return ObjectSupport.All<Record>(Database)
                .Where(r => r.GetNamed<long>("PreviousContainer") == Uri.Value
                    && (r.GetNamed<TrimDateTime>("DateRemovedFromContainer")?.ToDateTime() ?? DateTime.MinValue) >= from
                    && !ObjectSupport.Same(r.Container, this))
                .Select(r => r.Uri)
                .ToList();
        }

        public void SetHomeLocation(Location location)
        {
            HomeLocation = ObjectSupport.Require(location, MessageIds.onDatabaseFolderLocation);
            Set(PropertyIds.RecordHomeSpace, null);
        }

        public void SetHomeLocationAsSpace(Space space)
        {
            Set(PropertyIds.RecordHomeSpace, ObjectSupport.Require(space, "A space"));
        }

        public void SetAssignee(Location location) => SetAssignee(location, new TrimDateTime());

        public void SetAssignee(Location location, TrimDateTime dueForReturn) => SetAssignee(location, dueForReturn, ObjectSupport.Now());

        public void SetAssignee(Location location, TrimDateTime dueForReturn, TrimDateTime actualTimeChangeOccurred)
        {
            Set(PropertyIds.RecordAssignee, ObjectSupport.Require(location, MessageIds.kLocationToSetAsAssigneeRequired));
            Set(PropertyIds.RecordIsMissing, false);
            Set(PropertyIds.RecordDueForReturnOn, dueForReturn ?? new TrimDateTime());
            Set(PropertyIds.RecordDateAssigned, ObjectSupport.IsSet(actualTimeChangeOccurred) ? actualTimeChangeOccurred : ObjectSupport.Now());
        }

        public void SetCurrentLocationAsMissing()
        {
            Set(PropertyIds.RecordAssignee, null);
            Set(PropertyIds.RecordIsMissing, true);
            Set(PropertyIds.RecordDateAssigned, ObjectSupport.Now());
        }

        public void SetCurrentLocationAtHome()
        {
            Set(PropertyIds.RecordAssignee, HomeLocation);
            Set(PropertyIds.RecordIsMissing, false);
            Set(PropertyIds.RecordDueForReturnOn, new TrimDateTime());
            Set(PropertyIds.RecordDateAssigned, ObjectSupport.Now());
        }

        public void SetCreatorLocation(Location location)
        {
            Creator = ObjectSupport.Require(location, MessageIds.kMsgSetCreatorLocationNoNewLocation);
        }

        public void ChangeClient(Record client)
        {
            Set(PropertyIds.RecordClient, ObjectSupport.Require(client, "A client"));
        }

        public void ChangeMatter(Record matter)
        {
            Set(PropertyIds.RecordMatter, ObjectSupport.Require(matter, "A matter"));
        }

        public void AttachContact(Location contact, ContactType contactType, bool setAsPrimaryContact)
        {
            ChildLocations.NewContact(ObjectSupport.Require(contact, MessageIds.kMsgNoLocationToAttach), contactType, setAsPrimaryContact);
        }

        public void AttachKeyword(Keyword keyword)
        {
            ChildKeywords.New(ObjectSupport.Require(keyword, MessageIds.kMsgNoKeywordToAttach));
        }

        public void AttachRelationship(Record relatedRecord, RecordRelationshipType relationshipType)
        {
            ChildRelationships.New(ObjectSupport.Require(relatedRecord, "A related record"), relationshipType);
        }

        public void ImportHistory(Events eventType, TrimDateTime date, string login, string description, Location location, bool isSecurityViolation)
        {
            var history = History.New(this, description);
            history.EventType = eventType;
            history.Date = ObjectSupport.IsSet(date) ? date : ObjectSupport.Now();
            history.Login = login;
            history.Location = location;
            history.IsSecurityViolation = isSecurityViolation;
            pending(history);
        }

        public Request FindCurrentRequest() => openRequests().OrderBy(r => r.Uri.Value).FirstOrDefault();

        #endregion

        #region actions

        /// <summary>The record's actions in their order.</summary>
        internal List<RecordAction> Actions()
        {
            var saved = IsNew ? new List<RecordAction>() : ObjectSupport.All<RecordAction>(Database)
                .Where(a => a.RecordUri == Uri.Value && !_pendingDeletes.Any(d => ObjectSupport.Same(d, a)))
                .ToList();
            // Changed, not yet saved actions stand in for their stored copies.
            foreach (var changed in _pending.OfType<RecordAction>())
            {
                saved.RemoveAll(a => ObjectSupport.Same(a, changed));
                saved.Add(changed);
            }
            return saved.OrderBy(a => a.Position).ToList();
        }

        RecordAction action(long actionUri)
        {
            var found = Actions().FirstOrDefault(a => a.Uri.Value == actionUri);
            if (found == null)
                throw new TrimException("The record " + NameString + " has no action with the uri " + actionUri + ".");
            return found;
        }

        void changed(RecordAction recordAction) => pending(recordAction);

        public void CompleteCurrentAction()
        {
            var current = Actions().FirstOrDefault(a => !a.IsComplete);
            if (current == null)
                throw new TrimException("The record " + NameString + " has no incomplete action.");
            current.MarkComplete(ObjectSupport.Now());
            changed(current);
        }

        public void CompleteAllActions()
        {
            foreach (var a in Actions().Where(a => !a.IsComplete))
            {
                a.MarkComplete(ObjectSupport.Now());
                changed(a);
            }
        }

        public void CompleteAction(long actionUri) => CompleteAction(actionUri, ObjectSupport.Now(), false);

        public void CompleteAction(long actionUri, TrimDateTime completedOn, bool completePrevious)
        {
            var target = action(actionUri);
            var date = ObjectSupport.IsSet(completedOn) ? completedOn : ObjectSupport.Now();
            if (completePrevious)
            {
                foreach (var a in Actions().Where(a => a.Position < target.Position && !a.IsComplete))
                {
                    a.MarkComplete(date);
                    changed(a);
                }
            }
            target.MarkComplete(date);
            changed(target);
        }

        public void UncompleteAction(long actionUri)
        {
            var target = action(actionUri);
            target.MarkIncomplete();
            changed(target);
        }

        public void ReassignAction(long actionUri, Location newAssignee)
        {
            var target = action(actionUri);
            target.Assignee = ObjectSupport.Require(newAssignee, MessageIds.kMsgNoLocationForNewAssignee);
            changed(target);
        }

        public void SetActionNotes(long actionUri, string notes)
        {
            var target = action(actionUri);
            target.Notes = notes;
            changed(target);
        }

        public void SetActionCost(long actionUri, TrimCurrency cost)
        {
            var target = action(actionUri);
            target.Cost = cost;
            changed(target);
        }

        public void SetActionCost(long actionUri, decimal cost) => SetActionCost(actionUri, new TrimCurrency(cost));

        public void SetActionDuration(long actionUri, int days, int hours, int minutes, bool adjustProcedureOnly)
        {
            var target = action(actionUri);
            target.Duration = new TimeSpan(days, hours, minutes, 0);
            if (!adjustProcedureOnly)
                target.RescheduleFrom(target.DateStarted);
            changed(target);
        }

        /// <summary>Gives the incomplete actions new due dates, one after another from the base date.</summary>
        public void RescheduleActions(TrimDateTime fromBaseDate, bool useActualDurations)
        {
            var start = ObjectSupport.IsSet(fromBaseDate) ? fromBaseDate.ToDateTime() : DateTime.Now;
            foreach (var a in Actions())
            {
                if (a.IsComplete)
                {
                    if (useActualDurations)
                        start = a.DateCompleted.ToDateTime();
                    continue;
                }
                a.RescheduleFrom(new TrimDateTime(start));
                start = a.DateDue.ToDateTime();
                changed(a);
            }
        }

        public void RemoveAction(long actionUri)
        {
            var target = action(actionUri);
            _pending.RemoveAll(o => ObjectSupport.Same(o, target));
            _pendingDeletes.Add(target);
        }

        public void RemoveAllActions()
        {
            foreach (var a in Actions())
            {
                _pending.RemoveAll(o => ObjectSupport.Same(o, a));
                if (!a.IsNew)
                    _pendingDeletes.Add(a);
            }
            _pending.RemoveAll(o => o is RecordAction && o.IsNew);
        }

        public RecordAction InsertAction(ActionDef actionDef, Location assignee, AssigneeOption assigneeOption, TrimDateTime scheduleStartDate)
        {
            var added = newAction(actionDef, assignee, assigneeOption, Actions().Count);
            added.RescheduleFrom(ObjectSupport.IsSet(scheduleStartDate) ? scheduleStartDate : ObjectSupport.Now());
            return added;
        }

        public RecordAction InsertAction(ActionDef actionDef, Location assignee, AssigneeOption assigneeOption, InsertPos insertPos) =>
            insertAt(actionDef, assignee, assigneeOption, insertPos == InsertPos.AtStart || insertPos == InsertPos.Before ? 0 : Actions().Count);

        public RecordAction InsertAction(ActionDef actionDef, Location assignee, AssigneeOption assigneeOption, long relativeToActionUri, InsertPos insertPos)
        {
            var list = Actions();
            var index = list.FindIndex(a => a.Uri.Value == relativeToActionUri);
            if (index < 0)
                throw new TrimException("The record " + NameString + " has no action with the uri " + relativeToActionUri + ".");
            switch (insertPos)
            {
                case InsertPos.AtStart: index = 0; break;
                case InsertPos.AtEnd: index = list.Count; break;
                case InsertPos.After: index++; break;
            }
            return insertAt(actionDef, assignee, assigneeOption, index);
        }

        RecordAction insertAt(ActionDef actionDef, Location assignee, AssigneeOption assigneeOption, int index)
        {
            var list = Actions();
            var added = newAction(actionDef, assignee, assigneeOption, index);
            list.Insert(Math.Min(index, list.Count), added);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Position != i)
                {
                    list[i].Position = i;
                    changed(list[i]);
                }
            }
            var previous = index > 0 && index - 1 < list.Count ? list[index - 1] : null;
            added.RescheduleFrom(previous != null && ObjectSupport.IsSet(previous.DateDue) ? previous.DateDue : ObjectSupport.Now());
            return added;
        }

        RecordAction newAction(ActionDef actionDef, Location assignee, AssigneeOption assigneeOption, int position)
        {
            ObjectSupport.Require(actionDef, MessageIds.kActionToInsertRequired);
            var added = new RecordAction(this, actionDef)
            {
                Assignee = assigneeOption == AssigneeOption.UseActionDefault && actionDef.DefaultAssignee != null ? actionDef.DefaultAssignee : assignee,
                Position = position,
            };
            changed(added);
            return added;
        }

        /// <summary>True when the record has the action (any action, for 0) and the command applies to it.</summary>
        public bool IsActionCommandEnabled(CommandDef command, long actionUri)
        {
            var actions = Actions();
            return command != null && (actionUri == 0 ? actions.Count > 0 : actions.Any(a => a.Uri.Value == actionUri));
        }

        #endregion

        #region document

        string documentId
        {
            get { return GetNamed<string>("DocumentId"); }
            set { SetNamed("DocumentId", value); }
        }

        public bool IsElectronic => !string.IsNullOrEmpty(documentId);

        public string MimeType
        {
            get { return Get<string>(PropertyIds.RecordMimeType); }
            set { Set(PropertyIds.RecordMimeType, value); }
        }

        public string Extension => Get<string>(PropertyIds.RecordExtension) ?? string.Empty;

        public string SuggestedFileName
        {
            get
            {
                var name = Get<string>(PropertyIds.RecordSuggestedFileName);
                if (!string.IsNullOrEmpty(name))
                    return name;
                var stem = string.IsNullOrEmpty(Number) ? Uri.Value.ToString() : Number;
                return string.IsNullOrEmpty(Extension) ? stem : stem + "." + Extension;
            }
        }

        public long DocumentSize => Get<long>(PropertyIds.RecordDocumentSize);

        /// <summary>The server's copy of the document.</summary>
        public string DocumentPathInWGSCache => IsElectronic ? DocumentStore.PathOf(Database, documentId) : null;

        public bool IsCheckedOut => Get<bool>(PropertyIds.RecordIsCheckedOut);

        public Location CheckedOutTo => Get<Location>(PropertyIds.RecordCheckedOutTo);

        public string CheckedOutPath => Get<string>(PropertyIds.RecordCheckedOutPath);

        public TrimDateTime CheckedOutOn => Get<TrimDateTime>(PropertyIds.RecordCheckedOutOn) ?? new TrimDateTime();

        /// <summary>The checked-out copy, while it is there.</summary>
        public bool IsDocumentInClientCache => IsCheckedOut && !string.IsNullOrEmpty(CheckedOutPath) && File.Exists(CheckedOutPath);

        public string DocumentPathInClientCache => IsDocumentInClientCache ? CheckedOutPath : null;

        /// <summary>Checks the file in as the record's document; the current one becomes a revision when newVersion is set.</summary>
        public void SetDocument(InputDocument document, bool newVersion, bool keepBookedOut, string comments)
        {
            ObjectSupport.Require(document, "A document");
            if (!File.Exists(document.Path))
                throw new TrimException("The document " + document.Path + " does not exist.");
            if (!string.IsNullOrEmpty(document.VerificationHash) && !DocumentStore.MatchesHash(document.Path, document.VerificationHash))
                throw new TrimException("The document " + document.FileName + " does not match its verification hash.");
            if (IsElectronic && newVersion)
                ChildRevisions.NewRevision(documentId, Extension, DateModified, GetNamed<string>("CheckinComments"));
            documentId = DocumentStore.Put(Database, document.Path);
            Set(PropertyIds.RecordExtension, Path.GetExtension(document.FileName).TrimStart('.'));
            Set(PropertyIds.RecordSuggestedFileName, document.FileName);
            Set(PropertyIds.RecordDocumentSize, new FileInfo(document.Path).Length);
            SetNamed("DocumentHash", DocumentStore.Hash(document.Path));
            SetNamed("ConversationId", document.ConversationId);
            SetNamed("CheckinComments", comments);
            Set(PropertyIds.RecordDateModified, ObjectSupport.Now());
            if (keepBookedOut)
                MarkCheckedOut(CheckedOutPath, comments);
            else
                clearCheckout();
        }

        /// <summary>Removes the electronic document from the record (its revisions stay).</summary>
        public void DetachDocument()
        {
            if (!IsElectronic)
                throw new TrimException("The record " + NameString + " has no electronic document.");
            documentId = null;
            Set(PropertyIds.RecordExtension, null);
            Set(PropertyIds.RecordSuggestedFileName, null);
            Set(PropertyIds.RecordDocumentSize, 0L);
            Set(PropertyIds.RecordMimeType, null);
            SetNamed("DocumentHash", null);
            clearCheckout();
        }

        public string GetDocument(string outputPath, bool checkOut) => GetDocument(outputPath, checkOut, null, null);

        /// <summary>Copies the document to the path (or a work folder) and returns the path; checkOut books it out.</summary>
        public string GetDocument(string outputPath, bool checkOut, string comments, string checkoutPathToSave)
        {
            if (!IsElectronic)
                throw new TrimException("The record " + NameString + " has no electronic document.");
            if (checkOut && IsCheckedOut && !ObjectSupport.Same(CheckedOutTo, Database.CurrentUser))
                throw new TrimException("The record " + NameString + " is checked out to " + CheckedOutTo?.NameString + ".");
            var path = string.IsNullOrEmpty(outputPath)
                ? Path.Combine(DocumentStore.WorkFolder(Database, "checkout"), Uri.Value + "-" + SuggestedFileName)
                : outputPath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.Copy(DocumentStore.PathOf(Database, documentId), path, true);
            if (checkOut)
                MarkCheckedOut(string.IsNullOrEmpty(checkoutPathToSave) ? path : checkoutPathToSave, comments);
            return path;
        }

        internal void MarkCheckedOut(string path, string comments)
        {
            Set(PropertyIds.RecordIsCheckedOut, true);
            Set(PropertyIds.RecordCheckedOutTo, Database.CurrentUser);
            Set(PropertyIds.RecordCheckedOutPath, path);
            Set(PropertyIds.RecordCheckedOutOn, ObjectSupport.Now());
            SetNamed("CheckoutComments", comments);
        }

        void clearCheckout()
        {
            Set(PropertyIds.RecordIsCheckedOut, false);
            Set(PropertyIds.RecordCheckedOutTo, null);
            Set(PropertyIds.RecordCheckedOutPath, null);
            Set(PropertyIds.RecordCheckedOutOn, null);
            SetNamed("CheckoutComments", null);
        }

        public void UndoCheckout(string comments)
        {
            clearCheckout();
            SetNamed("UndoCheckoutComments", comments);
        }

        public ExtractDocument GetExtractDocument() => new ExtractDocument(Database, documentId, SuggestedFileName, this);

        /// <summary>A picture file is its own thumbnail; other documents have none (empty result).</summary>
        public string GetThumbnail(string outputPath, bool overwrite)
        {
            var ext = Extension.ToLowerInvariant();
            if (!IsElectronic || !new[] { "png", "jpg", "jpeg", "gif", "bmp" }.Contains(ext))
                return string.Empty;
            var path = string.IsNullOrEmpty(outputPath)
                ? Path.Combine(DocumentStore.WorkFolder(Database, "thumbnails"), Uri.Value + "." + ext)
                : outputPath;
            if (overwrite || !File.Exists(path))
                File.Copy(DocumentStore.PathOf(Database, documentId), path, true);
            return path;
        }

        /// <summary>True when the stored document still has the hash it was checked in with.</summary>
        public bool RunHashCheck()
        {
            ErrorMessage = null;
            var path = DocumentPathInWGSCache;
            if (path == null || !File.Exists(path))
                ErrorMessage = "The record " + NameString + " has no electronic document.";
            else if (DocumentStore.Hash(path) != GetNamed<string>("DocumentHash"))
                ErrorMessage = "The document of " + NameString + " has changed since it was checked in.";
            return ErrorMessage == null;
        }

        /// <summary>Adds a rendition of the type made from the current document.</summary>
        public void RequestRendition(RenditionType renditionType)
        {
            if (!IsElectronic)
                throw new TrimException("The record " + NameString + " has no electronic document.");
            ChildRenditions.NewRendition(DocumentStore.PathOf(Database, documentId), renditionType, "Requested " + renditionType + " rendition");
        }

        public void TransferStorage(ElectronicStore newStore, bool transferRevisionsAndRenditionsInSameStore)
        {
            Store = ObjectSupport.Require(newStore, MessageIds.kMsgTransferStorageNoNewStore);
            if (transferRevisionsAndRenditionsInSameStore)
                SetNamed("RevisionsAndRenditionsStore", newStore);
        }

        public void TransferStorageInPlace(ElectronicStore newStore, string newStoreId)
        {
            Store = ObjectSupport.Require(newStore, MessageIds.kMsgTransferStorageNoNewStore);
            Set(PropertyIds.RecordStoreId, newStoreId);
        }

        #endregion

        #region interfaces

        public TrimAccessControlList AccessControlList
        {
            get { return ObjectAccessControl.Of(this, BaseObjectTypes.Record); }
            set { ObjectAccessControl.Keep(this, value); }
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);

        public bool CanAddToNotes => Disposition == DisposalType.None;

        public bool CanModifyExistingNotes => Disposition == DisposalType.None;

        public void ApplyUserLabel(UserLabel label) => UserLabel.Apply(label, this);
        public void DetachUserLabel(UserLabel label) => UserLabel.Detach(label, this);
        public void ChangePositionWithinFavorites(int positionChange) => UserLabel.MoveInFavorites(this, positionChange);
        public void ChangePositionWithinUserLabel(UserLabel label, int positionChange) => UserLabel.Move(label, this, positionChange);

        public UserFieldValue GetFieldValue(FieldDefinition field) => UserFieldStore.Get(this, field);
        public string GetFieldValueAsString(FieldDefinition field, StringDisplayType displayType, bool includeUnits) => UserFieldStore.GetAsString(this, field);
        public void SetFieldValue(FieldDefinition field, UserFieldValue value) => UserFieldStore.Set(this, field, value);

        public TrimSecurityProfile SecurityProfile
        {
            get { return ObjectSecurity.Of(this); }
            set { ObjectSecurity.Keep(this, value); }
        }

        /// <summary>The security as text: the level's name in "[" "]", then ",caveat" for each caveat.</summary>
        public string Security
        {
            get
            {
                var profile = SecurityProfile;
                return "[" + profile.SecurityLevel?.Name + "]" + string.Concat(profile.Caveats.Select(c => "," + c.Name));
            }
        }

        #endregion

        /// <summary>The values worked out from the record's state, by id; the rest come from the bag.</summary>
        public override object GetProperty(PropertyIds id)
        {
            switch (id)
            {
                case PropertyIds.RecordSecurity: return Security;
                case PropertyIds.Authors: return Authors;
                case PropertyIds.RecordIsElectronic: return IsElectronic;
                case PropertyIds.RecordAssigneeStatus: return AssigneeStatus;
                case PropertyIds.RecordExtension: return Extension;
                case PropertyIds.RecordSuggestedFileName: return SuggestedFileName;
                case PropertyIds.RecordDateModified: return DateModified;
                default: return base.GetProperty(id);
            }
        }
    }
}
