// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>A step of a workflow (or of a workflow template); identified within it by its ActivityId.</summary>
    public class Activity : TrimMainObject, ITrimNotes
    {
        Activity() { }

        internal Activity(Database database, Workflow workflow, WorkflowTemplate template, long activityId, long parentActivityId) : base(database)
        {
            Set(PropertyIds.ActivityWorkflow, workflow);
            Set(PropertyIds.ActivityTemplate, template);
            Set(PropertyIds.ActivityId, activityId);
            Set(PropertyIds.ActivityParentActivityId, parentActivityId);
        }

        public Workflow Workflow => Get<Workflow>(PropertyIds.ActivityWorkflow);
        public WorkflowTemplate Template => Get<WorkflowTemplate>(PropertyIds.ActivityTemplate);

        /// <summary>The activity's number within its workflow or template.</summary>
        public long ActivityId => Get<long>(PropertyIds.ActivityId);

        /// <summary>The ActivityId of the activity this is a sub-activity of; 0 for none.</summary>
        public long ParentActivityId => Get<long>(PropertyIds.ActivityParentActivityId);

        public Location AssignedTo => Get<Location>(PropertyIds.ActivityAssignedTo);
        public bool IsStarted => Get<bool>(PropertyIds.ActivityIsStarted);
        public TrimDateTime DateStarted => Get<TrimDateTime>(PropertyIds.ActivityDateStarted) ?? new TrimDateTime();
        public bool IsComplete => Get<bool>(PropertyIds.ActivityIsComplete);
        public TrimDateTime DateCompleted => Get<TrimDateTime>(PropertyIds.ActivityDateCompleted) ?? new TrimDateTime();
        public bool IsSuspended => Get<bool>(PropertyIds.ActivityIsSuspended);
        public string SuspendReason => Get<string>(PropertyIds.ActivitySuspendReason);
        public TrimDateTime SuspendedUntil => Get<TrimDateTime>(PropertyIds.ActivitySuspendedUntil) ?? new TrimDateTime();
        public bool IsAuthorized => Get<bool>(PropertyIds.ActivityIsAuthorized);
        public bool IsRejected => Get<bool>(PropertyIds.ActivityIsRejected);
        public string RejectionReason => Get<string>(PropertyIds.ActivityRejectionReason);
        public string UncompleteReason => Get<string>(PropertyIds.ActivityUncompleteReason);
        public Location AuthorizedBy => Get<Location>(PropertyIds.ActivityAuthorizedBy);

        // Other activities an action changed (a rollback's target): saved with this one.
        readonly List<Activity> _pending = new List<Activity>();

        public override void Save()
        {
            base.Save();
            foreach (var activity in _pending)
                activity.Save();
            _pending.Clear();
        }

        /// <summary>The activities of the same workflow or template (stored ones).</summary>
        internal IEnumerable<Activity> Siblings()
        {
            var workflow = Workflow;
            var template = Template;
            return ObjectSupport.All<Activity>(Database).Where(a =>
                workflow != null ? ObjectSupport.Same(a.Workflow, workflow) : ObjectSupport.Same(a.Template, template));
        }

        public override bool PossiblyHasSubordinates => !IsNew && Siblings().Any(a => a.ParentActivityId == ActivityId);

        public Activity NewSubActivity()
        {
            var workflow = Workflow;
            return workflow != null ? workflow.NewActivity(ActivityId) : Template.NewActivity(ActivityId);
        }

        void requireOpen()
        {
            if (IsComplete)
                throw new TrimException("The activity " + NameString + " is complete.");
        }

        public void Start()
        {
            requireOpen();
            Set(PropertyIds.ActivityIsStarted, true);
            Set(PropertyIds.ActivityDateStarted, ObjectSupport.Now());
        }

        public void Complete()
        {
            requireOpen();
            if (!IsStarted)
                Start();
            Set(PropertyIds.ActivityIsSuspended, false);
            Set(PropertyIds.ActivityIsComplete, true);
            Set(PropertyIds.ActivityDateCompleted, ObjectSupport.Now());
        }

        public void Uncomplete(string reason)
        {
            if (!IsComplete)
                throw new TrimException("The activity " + NameString + " is not complete.");
            Set(PropertyIds.ActivityIsComplete, false);
            Set(PropertyIds.ActivityDateCompleted, null);
            Set(PropertyIds.ActivityUncompleteReason, reason);
        }

        /// <summary>The current user takes the activity.</summary>
        public void Acquire()
        {
            requireOpen();
            Set(PropertyIds.ActivityAssignedTo, Database.CurrentUser);
        }

        /// <summary>The current user gives the activity back: it is assigned to no one.</summary>
        public void Relinquish()
        {
            requireOpen();
            Set(PropertyIds.ActivityAssignedTo, null);
        }

        public void Reassign(Location newAssignee)
        {
            requireOpen();
            Set(PropertyIds.ActivityAssignedTo, ObjectSupport.Require(newAssignee, MessageIds.AssignedToRequired));
        }

        public void Authorize()
        {
            requireOpen();
            Set(PropertyIds.ActivityIsAuthorized, true);
            Set(PropertyIds.ActivityIsRejected, false);
            Set(PropertyIds.ActivityAuthorizedBy, Database.CurrentUser);
        }

        public void Reject(string reasonForRejection)
        {
            requireOpen();
            Set(PropertyIds.ActivityIsAuthorized, false);
            Set(PropertyIds.ActivityIsRejected, true);
            Set(PropertyIds.ActivityRejectionReason, reasonForRejection);
        }

        /// <summary>Suspends the activity for a number of days (0: until it is resumed).</summary>
        public void Suspend(string reasonForSuspension, int durationOfSuspension)
        {
            requireOpen();
            Set(PropertyIds.ActivityIsSuspended, true);
            Set(PropertyIds.ActivitySuspendReason, reasonForSuspension);
            Set(PropertyIds.ActivitySuspendedUntil, durationOfSuspension > 0 ? new TrimDateTime(DateTime.Now.AddDays(durationOfSuspension)) : new TrimDateTime());
        }

        public void Resume()
        {
            if (!IsSuspended)
                throw new TrimException("The activity " + NameString + " is not suspended.");
            Set(PropertyIds.ActivityIsSuspended, false);
            Set(PropertyIds.ActivitySuspendReason, null);
            Set(PropertyIds.ActivitySuspendedUntil, null);
        }

        /// <summary>Goes back to an earlier activity: it and this one are open again, not started.</summary>
        public void Rollback(long activityIdToRollbackTo, string reasonForRollback)
        {
            var target = Siblings().FirstOrDefault(a => a.ActivityId == activityIdToRollbackTo);
            if (target == null)
                throw new TrimException("There is no activity " + activityIdToRollbackTo + " to roll back to.");
            foreach (var activity in new[] { target, this })
            {
                activity.Set(PropertyIds.ActivityIsComplete, false);
                activity.Set(PropertyIds.ActivityDateCompleted, null);
                activity.Set(PropertyIds.ActivityIsStarted, false);
                activity.Set(PropertyIds.ActivityDateStarted, null);
                activity.Set(PropertyIds.ActivityUncompleteReason, reasonForRollback);
            }
            if (!ObjectSupport.Same(target, this))
                _pending.Add(target);
        }

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => !IsComplete;

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType)
        {
            switch (childType)
            {
                case BaseObjectTypes.ActivityAuthorization: return new ActivityAuthorizations(this);
                case BaseObjectTypes.ActivityDocument: return new ActivityDocuments(this);
                case BaseObjectTypes.ActivityEscalation: return new ActivityEscalations(this);
                case BaseObjectTypes.ActivityResult: return new ActivityResults(this);
                case BaseObjectTypes.ActivityStartCondition: return new ActivityStartConditions(this);
                default: return base.NewChildList(childType);
            }
        }

        public ActivityAuthorizations ChildAuthorizations => (ActivityAuthorizations)GetChildObjectList(BaseObjectTypes.ActivityAuthorization);
        public ActivityDocuments ChildDocuments => (ActivityDocuments)GetChildObjectList(BaseObjectTypes.ActivityDocument);
        public ActivityEscalations ChildEscalations => (ActivityEscalations)GetChildObjectList(BaseObjectTypes.ActivityEscalation);
        public ActivityResults ChildResults => (ActivityResults)GetChildObjectList(BaseObjectTypes.ActivityResult);
        public ActivityStartConditions ChildStartConditions => (ActivityStartConditions)GetChildObjectList(BaseObjectTypes.ActivityStartCondition);
    }

    /// <summary>A location that must authorize an activity.</summary>
    public class ActivityAuthorization : TrimChildObject
    {
        public Location AuthorizedBy
        {
            get { return Get<Location>(PropertyIds.ActivityAuthorizationAuthorizedBy); }
            internal set { Set(PropertyIds.ActivityAuthorizationAuthorizedBy, value); }
        }

        public override string NameString => AuthorizedBy?.NameString ?? string.Empty;
    }

    public class ActivityAuthorizations : TrimChildObjectList
    {
        internal ActivityAuthorizations(Activity owner) : base(owner, BaseObjectTypes.ActivityAuthorization) { }

        public ActivityAuthorization NewAuthorization(Location authorizedBy) =>
            Add(new ActivityAuthorization { AuthorizedBy = ObjectSupport.Require(authorizedBy, "An authorizing location") });
    }

    /// <summary>A document an activity refers to, by its id (a record number, a URL ...).</summary>
    public class ActivityDocument : TrimChildObject
    {
        public string DocumentId
        {
            get { return Get<string>(PropertyIds.ActivityDocumentDocumentId); }
            internal set { Set(PropertyIds.ActivityDocumentDocumentId, value); }
        }

        public override string NameString => DocumentId ?? string.Empty;
    }

    public class ActivityDocuments : TrimChildObjectList
    {
        internal ActivityDocuments(Activity owner) : base(owner, BaseObjectTypes.ActivityDocument) { }

        public ActivityDocument NewReference(string documentId) => Add(new ActivityDocument { DocumentId = documentId });
    }

    /// <summary>Who an activity goes to when it has waited too long.</summary>
    public class ActivityEscalation : TrimChildObject
    {
        public Location EscalateTo
        {
            get { return Get<Location>(PropertyIds.ActivityEscalationEscalateTo); }
            internal set { Set(PropertyIds.ActivityEscalationEscalateTo, value); }
        }

        /// <summary>Days to wait before escalating.</summary>
        public int WaitingPeriod
        {
            get { return Get<int>(PropertyIds.ActivityEscalationWaitingPeriod); }
            internal set { Set(PropertyIds.ActivityEscalationWaitingPeriod, value); }
        }

        public override string NameString => EscalateTo?.NameString + " after " + WaitingPeriod + " days";
    }

    public class ActivityEscalations : TrimChildObjectList
    {
        internal ActivityEscalations(Activity owner) : base(owner, BaseObjectTypes.ActivityEscalation) { }

        public ActivityEscalation NewEscalation(Location escalateTo, int waitingPeriod) =>
            Add(new ActivityEscalation { EscalateTo = ObjectSupport.Require(escalateTo, "A location to escalate to"), WaitingPeriod = waitingPeriod });
    }

    /// <summary>A possible outcome of an activity; a decline result rolls the workflow back to an activity.</summary>
    public class ActivityResult : TrimChildObject
    {
        public override string Name
        {
            get { return Get<string>(PropertyIds.ActivityResultName); }
            set { Set(PropertyIds.ActivityResultName, value); }
        }

        public string Description
        {
            get { return Get<string>(PropertyIds.ActivityResultDescription); }
            internal set { Set(PropertyIds.ActivityResultDescription, value); }
        }

        /// <summary>The ActivityId a decline result goes back to; 0 for other results.</summary>
        public long RollbackToId
        {
            get { return Get<long>(PropertyIds.ActivityResultRollbackToId); }
            internal set { Set(PropertyIds.ActivityResultRollbackToId, value); }
        }
    }

    public class ActivityResults : TrimChildObjectList
    {
        internal ActivityResults(Activity owner) : base(owner, BaseObjectTypes.ActivityResult) { }

        public ActivityResult NewResult(string name, string description) =>
            Add(new ActivityResult { Name = name, Description = description });

        public ActivityResult NewDeclineResult(long rollbackToId, string name, string description) =>
            Add(new ActivityResult { Name = name, Description = description, RollbackToId = rollbackToId });
    }

    /// <summary>An activity that must end (with a result) before this one starts.</summary>
    public class ActivityStartCondition : TrimChildObject
    {
        public long PredecessorId
        {
            get { return Get<long>(PropertyIds.ActivityStartConditionPredecessorId); }
            internal set { Set(PropertyIds.ActivityStartConditionPredecessorId, value); }
        }

        public string PredecessorResult
        {
            get { return Get<string>(PropertyIds.ActivityStartConditionPredecessorResult); }
            internal set { Set(PropertyIds.ActivityStartConditionPredecessorResult, value); }
        }

        public bool IsMandatory
        {
            get { return Get<bool>(PropertyIds.ActivityStartConditionIsMandatory); }
            internal set { Set(PropertyIds.ActivityStartConditionIsMandatory, value); }
        }
    }

    public class ActivityStartConditions : TrimChildObjectList
    {
        internal ActivityStartConditions(Activity owner) : base(owner, BaseObjectTypes.ActivityStartCondition) { }

        public ActivityStartCondition NewStartCondition(long predecessorId, string predecessorResult, bool isMandatory) =>
            Add(new ActivityStartCondition { PredecessorId = predecessorId, PredecessorResult = predecessorResult, IsMandatory = isMandatory });
    }

    /// <summary>A running workflow, made from a template (its activities are copied in when it is first saved).</summary>
    public class Workflow : TrimMainObject, ITrimNotes
    {
        Workflow() { }

        public Workflow(Database database) : base(database) { }

        public Workflow(Database database, long uri) : base(database)
        {
            Uri = new TrimURI(uri);
            if (database.FindTrimObjectByUri(BaseObjectTypes.Workflow, uri) == null)
                throw new TrimException("There is no workflow with the uri " + uri + ".");
            Refresh();
        }

        public WorkflowTemplate Template
        {
            get { return Get<WorkflowTemplate>(PropertyIds.WorkflowTemplate); }
            internal set { Set(PropertyIds.WorkflowTemplate, value); }
        }

        public Record Initiator
        {
            get { return Get<Record>(PropertyIds.WorkflowInitiator); }
            internal set { Set(PropertyIds.WorkflowInitiator, value); }
        }

        public bool IsLocked => Get<bool>(PropertyIds.WorkflowIsLocked);

        public Location LockedBy => Get<Location>(PropertyIds.WorkflowLockedBy);

        public void Lock()
        {
            Set(PropertyIds.WorkflowIsLocked, true);
            Set(PropertyIds.WorkflowLockedBy, Database.CurrentUser);
        }

        public void Unlock()
        {
            Set(PropertyIds.WorkflowIsLocked, false);
            Set(PropertyIds.WorkflowLockedBy, null);
        }

        public override void Save()
        {
            var isNew = IsNew;
            base.Save();
            var template = Template;
            if (isNew && template != null)
            {
                foreach (var step in template.Activities())
                {
                    var copy = new Activity(Database, this, null, step.ActivityId, step.ParentActivityId) { Name = step.Name };
                    copy.Notes = step.Notes;
                    copy.Save();
                }
            }
        }

        internal IEnumerable<Activity> Activities() =>
            IsNew ? Enumerable.Empty<Activity>() : ObjectSupport.All<Activity>(Database).Where(a => ObjectSupport.Same(a.Workflow, this));

        public Activity FindActivityById(long activityId) => Activities().FirstOrDefault(a => a.ActivityId == activityId);

        public Activity NewActivity() => NewActivity(0);

        internal Activity NewActivity(long parentActivityId)
        {
            if (IsNew)
                throw new TrimException("The workflow must be saved before activities are added.");
            var next = Activities().Select(a => a.ActivityId).DefaultIfEmpty(0).Max() + 1;
            return new Activity(Database, this, null, next, parentActivityId);
        }

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.WorkflowDocument ? new WorkflowDocuments(this) : base.NewChildList(childType);

        public WorkflowDocuments ChildDocuments => (WorkflowDocuments)GetChildObjectList(BaseObjectTypes.WorkflowDocument);

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => !IsLocked;
    }

    public class WorkflowDocument : TrimChildObject
    {
        public Record Record
        {
            get { return Get<Record>(PropertyIds.WorkflowDocumentRecord); }
            internal set { Set(PropertyIds.WorkflowDocumentRecord, value); }
        }

        public override string NameString => Record?.NameString ?? string.Empty;
    }

    public class WorkflowDocuments : TrimChildObjectList
    {
        internal WorkflowDocuments(Workflow owner) : base(owner, BaseObjectTypes.WorkflowDocument) { }

        public WorkflowDocument NewReference(Record record) => Add(new WorkflowDocument { Record = ObjectSupport.Require(record, "A record") });
    }

    /// <summary>The plan workflows are made from; its activities belong to it (Template set, Workflow null).</summary>
    public class WorkflowTemplate : TrimMainObject, ITrimNotes
    {
        WorkflowTemplate() { }

        public WorkflowTemplate(Database database) : base(database) { }

        public WorkflowTemplate(Database database, long uri) : base(database)
        {
            Uri = new TrimURI(uri);
            if (database.FindTrimObjectByUri(BaseObjectTypes.WorkflowTemplate, uri) == null)
                throw new TrimException("There is no workflow template with the uri " + uri + ".");
            Refresh();
        }

        public bool IsLocked => Get<bool>(PropertyIds.WorkflowTemplateIsLocked);

        public void Lock()
        {
            Set(PropertyIds.WorkflowTemplateIsLocked, true);
        }

        public void Unlock()
        {
            Set(PropertyIds.WorkflowTemplateIsLocked, false);
        }

        internal IEnumerable<Activity> Activities() =>
            IsNew ? Enumerable.Empty<Activity>() : ObjectSupport.All<Activity>(Database).Where(a => ObjectSupport.Same(a.Template, this));

        public Activity FindActivityById(long activityId) => Activities().FirstOrDefault(a => a.ActivityId == activityId);

        public Activity NewActivity() => NewActivity(0);

        internal Activity NewActivity(long parentActivityId)
        {
            if (IsNew)
                throw new TrimException("The workflow template must be saved before activities are added.");
            var next = Activities().Select(a => a.ActivityId).DefaultIfEmpty(0).Max() + 1;
            return new Activity(Database, null, this, next, parentActivityId);
        }

        /// <summary>A new workflow from this template, started by the record (which may be null).</summary>
        public Workflow NewWorkflow(Record initiator)
        {
            if (IsNew)
                throw new TrimException("The workflow template must be saved first.");
            return new Workflow(Database) { Template = this, Initiator = initiator, Name = Name };
        }

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.WorkflowTemplateDocument ? new WorkflowTemplateDocuments(this) : base.NewChildList(childType);

        public WorkflowTemplateDocuments ChildDocuments => (WorkflowTemplateDocuments)GetChildObjectList(BaseObjectTypes.WorkflowTemplateDocument);

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => !IsLocked;
    }

    public class WorkflowTemplateDocument : TrimChildObject
    {
        public Record Record
        {
            get { return Get<Record>(PropertyIds.WorkflowTemplateDocumentRecord); }
            internal set { Set(PropertyIds.WorkflowTemplateDocumentRecord, value); }
        }

        public override string NameString => Record?.NameString ?? string.Empty;
    }

    public class WorkflowTemplateDocuments : TrimChildObjectList
    {
        internal WorkflowTemplateDocuments(WorkflowTemplate owner) : base(owner, BaseObjectTypes.WorkflowTemplateDocument) { }

        public WorkflowTemplateDocument NewReference(Record record) => Add(new WorkflowTemplateDocument { Record = ObjectSupport.Require(record, "A record") });
    }
}
