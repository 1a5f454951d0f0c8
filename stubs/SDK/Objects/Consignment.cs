// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// A batch of records to be disposed of together: the records are chosen when it is made, its
    /// approvers are made when it is first saved, and its actions change the records.
    /// </summary>
    public class Consignment : TrimMainObject, ITrimNotes
    {
        Consignment() { }

        /// <summary>A consignment of the top containers the search finds (all records without one).</summary>
        public Consignment(Database database, DisposalType disposalMethod, TrimDateTime cutoffDate, bool selectingTopContainers,
            TrimMainObjectSearch recordFilter, bool allowOnHold, bool ownerApproval, bool useOwnerAdminForApproval) : base(database)
        {
            setUp(disposalMethod, cutoffDate, allowOnHold, ownerApproval, useOwnerAdminForApproval, null);
            Set(PropertyIds.ConsignmentSelectingTopContainers, selectingTopContainers);
            select(recordFilter, r => !selectingTopContainers || r.Container == null);
        }

        public Consignment(Database database, DisposalType disposalMethod, TrimDateTime cutoffDate, TrimMainObjectSearch recordFilter,
            bool onlyScheduledDisposal, bool allowOutsideSchedule, bool allowOnHold, bool ownerApproval, bool useOwnerAdminForApproval)
            : this(database, disposalMethod, cutoffDate, recordFilter, onlyScheduledDisposal, allowOutsideSchedule, allowOnHold, ownerApproval, useOwnerAdminForApproval, null) { }

        public Consignment(Database database, DisposalType disposalMethod, TrimDateTime cutoffDate, TrimMainObjectSearch recordFilter,
            bool onlyScheduledDisposal, bool allowOutsideSchedule, bool allowOnHold, bool ownerApproval, bool useOwnerAdminForApproval,
            LocationList extraLocationsToApprove) : base(database)
        {
            setUp(disposalMethod, cutoffDate, allowOnHold, ownerApproval, useOwnerAdminForApproval, extraLocationsToApprove);
            Set(PropertyIds.ConsignmentOnlyScheduledDisposal, onlyScheduledDisposal);
            Set(PropertyIds.ConsignmentAllowOutsideSchedule, allowOutsideSchedule);
            select(recordFilter, r => true);
        }

        void setUp(DisposalType disposalMethod, TrimDateTime cutoffDate, bool allowOnHold, bool ownerApproval, bool useOwnerAdmin, LocationList extra)
        {
            Set(PropertyIds.Consignment_Disposal, disposalMethod);
            Set(PropertyIds.Consignment_CutoffDate, cutoffDate ?? new TrimDateTime());
            Set(PropertyIds.ConsignmentAllowOnHold, allowOnHold);
            Set(PropertyIds.ConsignmentOwnerApproval, ownerApproval);
            Set(PropertyIds.ConsignmentUseOwnerAdminForApproval, useOwnerAdmin);
            SetNamed("ExtraApprovers", extra == null ? new long[0] : extra.Where(l => !l.IsNew).Select(l => l.Uri.Value).ToArray());
        }

        /// <summary>Takes the records the search finds (every record when there is none) that are not disposed of and were made before the cutoff.</summary>
        void select(TrimMainObjectSearch recordFilter, Func<Record, bool> also)
        {
            IEnumerable<Record> candidates = recordFilter != null
                ? recordFilter.OfType<Record>()
                : ObjectSupport.All<Record>(Database);
            var cutoff = CutoffDate;
            var holds = ObjectSupport.All<Hold>(Database).ToList();
            RecordUris = candidates
                .Where(r => r.Disposition == DisposalType.None && also(r))
                .Where(r => !ObjectSupport.IsSet(cutoff) || r.DateCreated.IsClear || r.DateCreated.ToDateTime() <= cutoff.ToDateTime())
                .Where(r => AllowOnHold || !holds.Any(h => h.Contains(r)))
                .Select(r => r.Uri.Value).Distinct().ToArray();
        }

        public string Number
        {
            get { return Get<string>(PropertyIds.Consignment_Number); }
            set { Set(PropertyIds.Consignment_Number, value); }
        }

        public string Description
        {
            get { return Get<string>(PropertyIds.Consignment_Description); }
            set { Set(PropertyIds.Consignment_Description, value); }
        }

        public override string Name
        {
            get { return Number; }
            set { Number = value; }
        }

        public override string NameString => Number + (string.IsNullOrEmpty(Description) ? "" : ": " + Description);

        public DisposalType Disposal => Get<DisposalType>(PropertyIds.Consignment_Disposal);
        public TrimDateTime CutoffDate => Get<TrimDateTime>(PropertyIds.Consignment_CutoffDate) ?? new TrimDateTime();
        public bool AllowOnHold => Get<bool>(PropertyIds.ConsignmentAllowOnHold);
        public bool OwnerApproval => Get<bool>(PropertyIds.ConsignmentOwnerApproval);
        public bool ArchivistReviewComplete => Get<bool>(PropertyIds.ConsignmentArchivistReviewComplete);
        public bool IsPreparedForTransfer => Get<bool>(PropertyIds.ConsignmentIsPreparedForTransfer);
        public bool IsComplete => Get<bool>(PropertyIds.ConsignmentIsComplete);
        public TrimDateTime DateCompleted => Get<TrimDateTime>(PropertyIds.ConsignmentDateCompleted) ?? new TrimDateTime();
        public TrimDateTime DateExamined => Get<TrimDateTime>(PropertyIds.ConsignmentDateExamined) ?? new TrimDateTime();

        internal long[] RecordUris
        {
            get { return GetNamed<long[]>(nameof(RecordUris)) ?? new long[0]; }
            set { SetNamed(nameof(RecordUris), value); }
        }

        /// <summary>The records of the consignment (those still stored).</summary>
        internal IEnumerable<Record> Records() => RecordUris
            .Select(uri => Database.FindTrimObjectByUri(BaseObjectTypes.Record, uri) as Record)
            .Where(r => r != null);

        readonly List<TrimMainObject> _pending = new List<TrimMainObject>();
        readonly List<TrimMainObject> _pendingDeletes = new List<TrimMainObject>();

        /// <summary>Stores the consignment; the first time, it makes its approvers too.</summary>
        public override void Save()
        {
            var isNew = IsNew;
            base.Save();
            if (isNew)
                foreach (var approver in approverLocations())
                    new ConsignmentApprover(this, approver).Save();
            foreach (var obj in _pending)
                obj.Save();
            foreach (var obj in _pendingDeletes)
                obj.Delete();
            _pending.Clear();
            _pendingDeletes.Clear();
        }

        IEnumerable<Location> approverLocations()
        {
            var found = (GetNamed<long[]>("ExtraApprovers") ?? new long[0])
                .Select(uri => Database.FindTrimObjectByUri(BaseObjectTypes.Location, uri) as Location)
                .Where(l => l != null).ToList();
            if (OwnerApproval)
                found.AddRange(Records().Select(r => r.HomeLocation).Where(l => l != null));
            return found.GroupBy(l => l.Uri.Value).Select(g => g.First());
        }

        public void RemoveRecord(Record record)
        {
            ObjectSupport.Require(record, "A record");
            RecordUris = RecordUris.Where(uri => uri != record.Uri.Value).ToArray();
        }

        /// <summary>Looks for records that stop the consignment (on hold, checked out, in a container outside it) and records an issue for each.</summary>
        public void RunExaminationProcess()
        {
            if (IsNew)
                throw new TrimException("The consignment must be saved first.");
            foreach (var old in ObjectSupport.All<ConsignmentIssue>(Database).Where(i => ObjectSupport.Same(i.Consignment, this)))
                _pendingDeletes.Add(old);
            var uris = new HashSet<long>(RecordUris);
            var holds = ObjectSupport.All<Hold>(Database).ToList();
            foreach (var record in Records())
            {
                if (!AllowOnHold && holds.Any(h => h.Contains(record)))
                    _pending.Add(new ConsignmentIssue(this, record, "The record is on hold."));
                if (record.IsCheckedOut)
                    _pending.Add(new ConsignmentIssue(this, record, "The record is checked out."));
                if (record.Container != null && !uris.Contains(record.Container.Uri.Value))
                    _pending.Add(new ConsignmentIssue(this, record, "The record's container is not in the consignment."));
            }
            Set(PropertyIds.ConsignmentDateExamined, ObjectSupport.Now());
        }

        public void SetArchivistReviewComplete()
        {
            Set(PropertyIds.ConsignmentArchivistReviewComplete, true);
        }

        /// <summary>Marks the consignment ready for transfer and writes a log record of it into the container.</summary>
        public void PrepareForTransfer(RecordType logRecordType, Record logContainer)
        {
            ObjectSupport.Require(logRecordType, MessageIds.LogRecordTypeRequired);
            ObjectSupport.Require(logContainer, MessageIds.LogContainerRequired);
            Set(PropertyIds.ConsignmentIsPreparedForTransfer, true);
            _pending.Add(logRecord(logRecordType, logContainer, "Transfer of consignment " + Number));
        }

        /// <summary>Marks the records transferred (or deletes them with deleteRecordMetadata) and completes the consignment.</summary>
        public void CompleteTransfer(bool deleteRecordMetadata, TrimDateTime dateTimeConsignmentReceived)
        {
            finish(DisposalType.Transfer, deleteRecordMetadata, ObjectSupport.IsSet(dateTimeConsignmentReceived) ? dateTimeConsignmentReceived : ObjectSupport.Now());
        }

        /// <summary>Disposes of the records by the consignment's method (or deletes them with deleteRecordMetadata), logs it and completes the consignment.</summary>
        public void DoDisposal(bool deleteRecordMetadata, RecordType logRecordType, Record logContainer)
        {
            ObjectSupport.Require(logRecordType, MessageIds.LogRecordTypeRequired);
            ObjectSupport.Require(logContainer, MessageIds.LogContainerRequired);
            var log = logRecord(logRecordType, logContainer, "Disposal of consignment " + Number);
            finish(Disposal, deleteRecordMetadata, ObjectSupport.Now());
            _pending.Add(log);
        }

        void finish(DisposalType how, bool deleteRecordMetadata, TrimDateTime date)
        {
            if (IsComplete)
                throw new TrimException("The consignment " + NameString + " is already complete.");
            foreach (var record in Records())
            {
                if (deleteRecordMetadata)
                {
                    _pendingDeletes.Add(record);
                    continue;
                }
                record.Dispose((MethodOfDisposal)(how == DisposalType.None ? DisposalType.Destroy : how), true);
                _pending.Add(record);
            }
            Set(PropertyIds.ConsignmentIsComplete, true);
            Set(PropertyIds.ConsignmentDateCompleted, date);
        }

        Record logRecord(RecordType logRecordType, Record logContainer, string title)
        {
            var log = new Record(logRecordType) { Title = title };
            log.SetContainer(logContainer, false);
            log.Notes = string.Join(Environment.NewLine, Records().Select(r => r.NameString));
            return log;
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

    /// <summary>A location that must approve a consignment; its document lists the records it approves.</summary>
    public class ConsignmentApprover : TrimMainObject
    {
        ConsignmentApprover() { }

        internal ConsignmentApprover(Consignment consignment, Location approver) : base(consignment.Database)
        {
            Set(PropertyIds.ConsignmentApproverConsignment, consignment);
            Set(PropertyIds.ConsignmentApproverApprover, approver);
            touch();
        }

        public Consignment Consignment => Get<Consignment>(PropertyIds.ConsignmentApproverConsignment);
        public Location Approver => Get<Location>(PropertyIds.ConsignmentApproverApprover);
        public ConsignmentApprovalStatus Status => Get<ConsignmentApprovalStatus>(PropertyIds.ConsignmentApproverStatus);
        public string RejectionReason => Get<string>(PropertyIds.ConsignmentApproverRejectionReason);
        public TrimDateTime DateModified => Get<TrimDateTime>(PropertyIds.ConsignmentApproverDateModified) ?? new TrimDateTime();

        public override string NameString => Approver?.NameString + " (" + Status + ")";

        void touch() => Set(PropertyIds.ConsignmentApproverDateModified, ObjectSupport.Now());

        void status(ConsignmentApprovalStatus status, string reason)
        {
            Set(PropertyIds.ConsignmentApproverStatus, status);
            Set(PropertyIds.ConsignmentApproverRejectionReason, reason);
            touch();
        }

        public void ApproveConsignment() => status(ConsignmentApprovalStatus.Approved, null);

        public void RejectConsignment(string reasonForRejection) => status(ConsignmentApprovalStatus.Rejected, reasonForRejection);

        public void Reset() => status(ConsignmentApprovalStatus.Pending, null);

        public void Reassign(Location newApprover)
        {
            Set(PropertyIds.ConsignmentApproverApprover, ObjectSupport.Require(newApprover, "A new approver"));
            status(ConsignmentApprovalStatus.Pending, null);
        }

        public string Extension => "txt";

        string documentId => "approver-" + Uri.Value + ".txt";

        /// <summary>Writes the list of the consignment's records into the store and returns its id.</summary>
        string writeDocument()
        {
            var lines = (Consignment?.Records() ?? Enumerable.Empty<Record>()).Select(r => r.NameString);
            var path = DocumentStore.PathOf(Database, documentId);
            File.WriteAllLines(path, new[] { "Consignment " + Consignment?.NameString, "Approver " + Approver?.NameString }.Concat(lines));
            return documentId;
        }

        public long DocumentSize => DocumentStore.SizeOf(Database, writeDocument());

        public ExtractDocument GetExtractDocument() => new ExtractDocument(Database, writeDocument(), Uri.Value + "." + Extension);
    }

    /// <summary>A record that stops a consignment, found by its examination.</summary>
    public class ConsignmentIssue : TrimMainObject
    {
        ConsignmentIssue() { }

        internal ConsignmentIssue(Consignment consignment, Record record, string description) : base(consignment.Database)
        {
            Set(PropertyIds.ConsignmentIssueConsignment, consignment);
            Set(PropertyIds.ConsignmentIssueRecord, record);
            Set(PropertyIds.ConsignmentIssueDescription, description);
        }

        public Consignment Consignment => Get<Consignment>(PropertyIds.ConsignmentIssueConsignment);
        public Record Record => Get<Record>(PropertyIds.ConsignmentIssueRecord);
        public string Description => Get<string>(PropertyIds.ConsignmentIssueDescription);
        public bool IsResolved => Get<bool>(PropertyIds.ConsignmentIssueIsResolved);

        public override string NameString => Record?.NameString + ": " + Description;

        readonly List<TrimMainObject> _pending = new List<TrimMainObject>();
        bool _removed;

        /// <summary>Stores the issue and what its resolution changed; a removed issue stays removed.</summary>
        public override void Save()
        {
            if (!_removed)
                base.Save();
            foreach (var obj in _pending)
                obj.Save();
            _pending.Clear();
        }

        /// <summary>Deletes the issue when it has been resolved.</summary>
        public void RemoveIfResolved()
        {
            if (!IsResolved)
                throw new TrimException("The issue " + NameString + " is not resolved.");
            Delete();
            _removed = true;
        }

        public void ResolveByRemovingRecord()
        {
            var consignment = ObjectSupport.Require(Consignment, "The issue's consignment");
            consignment.RemoveRecord(ObjectSupport.Require(Record, "The issue's record"));
            _pending.Add(consignment);
            Set(PropertyIds.ConsignmentIssueIsResolved, true);
        }

        public void ResolveByRemovingRecordFromContainer()
        {
            var record = ObjectSupport.Require(Record, "The issue's record");
            if (record.Container != null)
            {
                record.Container = null;
                _pending.Add(record);
            }
            Set(PropertyIds.ConsignmentIssueIsResolved, true);
        }
    }

    /// <summary>A request to take a record out of the consignment it is in.</summary>
    public class ConsignmentRejection : TrimMainObject
    {
        ConsignmentRejection() { }

        public ConsignmentRejection(Record record, string rejectReason) : base(ObjectSupport.Require(record, MessageIds.SdkObjParameterRequirement).Database)
        {
            Set(PropertyIds.ConsignmentReject_RecordUri, record);
            Set(PropertyIds.ConsignmentReject_Reason, rejectReason);
            Set(PropertyIds.ConsignmentRejectionConsignment,
                ObjectSupport.All<Consignment>(Database).FirstOrDefault(c => !c.IsComplete && c.RecordUris.Contains(record.Uri.Value)));
        }

        public Record Record => Get<Record>(PropertyIds.ConsignmentReject_RecordUri);
        public string RejectReason => Get<string>(PropertyIds.ConsignmentReject_Reason);
        public Consignment Consignment => Get<Consignment>(PropertyIds.ConsignmentRejectionConsignment);
        public ConsignmentRejectionStatus Status => Get<ConsignmentRejectionStatus>(PropertyIds.ConsignmentRejectionStatus);

        public override string NameString => Record?.NameString + ": " + RejectReason;

        Consignment _changed;

        public override void Save()
        {
            base.Save();
            _changed?.Save();
            _changed = null;
        }

        /// <summary>Takes the record out of its consignment.</summary>
        public void Confirm()
        {
            if (Status != ConsignmentRejectionStatus.Pending)
                throw new TrimException("The rejection is already " + Status + ".");
            var consignment = Consignment;
            if (consignment != null && Record != null)
            {
                consignment.RemoveRecord(Record);
                _changed = consignment;
            }
            Set(PropertyIds.ConsignmentRejectionStatus, ConsignmentRejectionStatus.Confirmed);
        }

        public void Cancel()
        {
            if (Status != ConsignmentRejectionStatus.Pending)
                throw new TrimException("The rejection is already " + Status + ".");
            Set(PropertyIds.ConsignmentRejectionStatus, ConsignmentRejectionStatus.Cancelled);
        }
    }
}
