/*
 * Request types for the actions that can be run on one record. Each class is bound by ServiceStack
 * to a POST at /Record/{Id}/ followed by its own name, and the fields sent with the call are
 * copied into its public properties. IReturn<RecordsResponse> tells typed ServiceStack clients
 * what the call answers with. None of these classes declares the {Id} of its route, so that value
 * binds to a property that must come from BaseMainObjectMethod. CloseRecord and ReopenRecord alone
 * also implement ICloseOrReopen, whose SetLogMessage fills their LogMessage.
 */
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// The verb list "POST" limits the route to POST, so a GET to the same URL does not match this
    /// request type.
    /// </summary>
    [Route("/Record/{Id}/AddToRecycleBin", "POST")]
    [MainActionRoute]
    public class AddToRecycleBin : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Free text sent with the request; it stays null when the caller leaves it out.
        /// </summary>
        public string Reason { get; set; }
    }

    /// <summary>Inserts an action into the record's action list.</summary>
    [Route("/Record/{Id}/AttachAction", "POST")]
    [MainActionRoute]
    public class AttachAction : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public ActionDefRef ActionToAttach { get; set; }

        /// <summary>The action's assignee; the current user when none is given.</summary>
        public LocationRef NewAssignee { get; set; }

        /// <summary>When given, the action is inserted by this date and InsertPos and RecordActionUri are not used.</summary>
        public TrimDateTime ScheduleStartDate { get; set; }

        /// <summary>
        /// Like every enum property here, it cannot be null: when the caller sends nothing it holds
        /// the member whose value is 0.
        /// </summary>
        public SDK.AssigneeOption AssigneeOption { get; set; }

        public SDK.InsertPos InsertPos { get; set; }

        /// <summary>The action to insert relative to; 0 inserts relative to the whole list.</summary>
        public long RecordActionUri { get; set; }
    }

    [Route("/Record/{Id}/AttachContact", "POST")]
    [MainActionRoute]
    public class AttachContact : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public LocationRef ContactLocation { get; set; }

        public SDK.ContactType AsContactType { get; set; }

        /// <summary>
        /// A bool that is not sent is false, so the contact is attached without being made primary
        /// unless the caller asks.
        /// </summary>
        public bool SetAsPrimaryContact { get; set; }
    }

    [Route("/Record/{Id}/AttachKeyword", "POST")]
    [MainActionRoute]
    public class AttachKeyword : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public KeywordRef KeywordToAttach { get; set; }
    }

    [Route("/Record/{Id}/ChangeClient", "POST")]
    [MainActionRoute]
    public class ChangeClient : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public RecordRef NewClient { get; set; }
    }

    [Route("/Record/{Id}/ChangeMatter", "POST")]
    [MainActionRoute]
    public class ChangeMatter : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public RecordRef NewMatter { get; set; }
    }

    [Route("/Record/{Id}/Checkout", "POST")]
    [MainActionRoute]
    public class Checkout : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public string Comments { get; set; }

        public string SaveCheckoutPathAs { get; set; }
    }

    [Route("/Record/{Id}/CloseRecord", "POST")]
    [MainActionRoute]
    public class CloseRecord : BaseMainObjectMethod, ICloseOrReopen, IReturn<RecordsResponse>
    {
        /// <summary>
        /// ServiceStack binds request fields to properties by name, so these lowercase names are
        /// also the names callers send. Renaming one changes the contract.
        /// </summary>
        public bool continueOnError { get; set; }

        public bool encloseContents { get; set; }

        public bool finalizeContents { get; set; }

        public bool logErrorsOnly { get; set; }

        public bool purgeContentRevisions { get; set; }

        public TrimDateTime SpecificCloseDate { get; set; }

        public bool LogResults { get; set; }

        /// <summary>The text of the results log, when LogResults was asked for.</summary>
        public string LogMessage { get; set; }

        /// <summary>
        /// Lets code that handles CloseRecord and ReopenRecord through ICloseOrReopen set the log
        /// text without knowing which one it has. It only assigns, so a second call replaces the
        /// first text.
        /// </summary>
        public void SetLogMessage(string message)
        {
            LogMessage = message;
        }
    }

    [Route("/Record/{Id}/CompleteActions", "POST")]
    [MainActionRoute]
    public class CompleteActions : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// When the caller sends nothing, this is CurrentIncomplete, because that first member of
        /// ActionToComplete has the value 0.
        /// </summary>
        public ActionToComplete Complete { get; set; }

        /// <summary>The action to complete when Complete is Specific.</summary>
        public long RecordActionUri { get; set; }

        public TrimDateTime CompletionDate { get; set; }

        /// <summary>
        /// False when not sent.
        /// </summary>
        public bool CompletePrevious { get; set; }
    }

    /// <summary>
    /// Has no fields of its own; the record named by the route's Id is its whole input.
    /// RemoveAllActions, RestoreFromRecycleBin and SetAsDraft have the same shape.
    /// </summary>
    [Route("/Record/{Id}/DetachDocument", "POST")]
    [MainActionRoute]
    public class DetachDocument : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
    }

    /// <summary>
    /// A request type, not an IDisposable; the name is only the action's route segment and class
    /// name.
    /// </summary>
    [Route("/Record/{Id}/Dispose", "POST")]
    [MainActionRoute]
    public class Dispose : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Defaults to the SDK enum's member with value 0 when not sent.
        /// </summary>
        public SDK.MethodOfDisposal MethodOfDisposal { get; set; }

        public bool ContinueOnError { get; set; }
    }

    [Route("/Record/{Id}/FinalizeDocumentReview", "POST")]
    [MainActionRoute]
    public class FinalizeDocumentReview : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public bool PurgeOldRevisions { get; set; }
    }

    [Route("/Record/{Id}/ImportHistory", "POST")]
    [MainActionRoute]
    public class ImportHistory : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// The location, date, login and description of the history entry to import; each is passed
        /// as given.
        /// </summary>
        public LocationRef HistoryLocation { get; set; }

        public SDK.Events ActiveEventType { get; set; }

        public TrimDateTime HistoryDate { get; set; }

        public string HistoryLogin { get; set; }

        public string HistoryDescription { get; set; }

        /// <summary>
        /// False when not sent, so an imported entry is not marked as a security violation unless
        /// the caller asks.
        /// </summary>
        public bool HistoryIsSecurityViolation { get; set; }
    }

    [Route("/Record/{Id}/MakeActive", "POST")]
    [MainActionRoute]
    public class MakeActive : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public bool ContinueOnError { get; set; }
    }

    [Route("/Record/{Id}/MakeInactive", "POST")]
    [MainActionRoute]
    public class MakeInactive : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public TrimDateTime NewInactiveDate { get; set; }

        public bool ContinueOnError { get; set; }
    }

    [Route("/Record/{Id}/NotifyExternallyShared", "POST")]
    [MainActionRoute]
    public class NotifyExternallyShared : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// An SDK type carried as it is, not one of the service's own reference types.
        /// </summary>
        public SDK.ShareDetails ShareDetails { get; set; }
    }

    [Route("/Record/{Id}/PromoteRevision", "POST")]
    [MainActionRoute]
    public class PromoteRevision : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// The revision to promote, by its Uri; 0 when not sent.
        /// </summary>
        public long RevisionUri { get; set; }
    }

    [Route("/Record/{Id}/ReassignAction", "POST")]
    [MainActionRoute]
    public class ReassignAction : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public LocationRef NewAssignee { get; set; }

        /// <summary>
        /// The action on the record's list to reassign to NewAssignee, by its Uri.
        /// </summary>
        public long RecordActionUri { get; set; }
    }

    [Route("/Record/{Id}/RemoveAction", "POST")]
    [MainActionRoute]
    public class RemoveAction : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public long RecordActionUri { get; set; }
    }

    [Route("/Record/{Id}/RemoveAllActions", "POST")]
    [MainActionRoute]
    public class RemoveAllActions : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
    }

    [Route("/Record/{Id}/RemoveFromContainer", "POST")]
    [MainActionRoute]
    public class RemoveFromContainer : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public LocationRef NewHomeLocation { get; set; }
    }

    [Route("/Record/{Id}/ReopenRecord", "POST")]
    [MainActionRoute]
    public class ReopenRecord : BaseMainObjectMethod, ICloseOrReopen, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Holds only the error and logging flags of CloseRecord, with the same names and casing.
        /// The same field names therefore work for both requests.
        /// </summary>
        public bool continueOnError { get; set; }

        public bool logErrorsOnly { get; set; }

        public bool LogResults { get; set; }

        /// <summary>The text of the results log, when LogResults was asked for.</summary>
        public string LogMessage { get; set; }

        /// <summary>
        /// Same contract as CloseRecord.SetLogMessage: a plain assignment to LogMessage.
        /// </summary>
        public void SetLogMessage(string message)
        {
            LogMessage = message;
        }
    }

    [Route("/Record/{Id}/RequestRecord", "POST")]
    [MainActionRoute]
    public class RequestRecord : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public SDK.RequestPriority Priority { get; set; }

        /// <summary>
        /// Defaults to Standard when not sent, because Standard is declared with the value 0.
        /// </summary>
        public RequestTypes RequestType { get; set; }

        public LocationRef Requestor { get; set; }

        /// <summary>For a TransferCustody request: how many FrequencyType units between transfers.</summary>
        public int Frequency { get; set; }

        /// <summary>
        /// The unit in which Frequency is counted; with a Frequency of 3, a transfer is due every
        /// third unit.
        /// </summary>
        public SDK.FrequencyType FrequencyType { get; set; }

        public TrimDateTime EndDate { get; set; }

        /// <summary>For a Service request.</summary>
        public LocationRef ServiceLocation { get; set; }

        public string Notes { get; set; }

        public TrimDateTime DateRequired { get; set; }
    }

    [Route("/Record/{Id}/RequestRendition", "POST")]
    [MainActionRoute]
    public class RequestRendition : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Which kind of rendition to request for the record's document.
        /// </summary>
        public SDK.RenditionType RenditionTypeRequested { get; set; }
    }

    [Route("/Record/{Id}/RescheduleActions", "POST")]
    [MainActionRoute]
    public class RescheduleActions : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public TrimDateTime FromBaseDate { get; set; }

        /// <summary>
        /// False when not sent.
        /// </summary>
        public bool UseActualDurations { get; set; }
    }

    [Route("/Record/{Id}/RestartDocumentReview", "POST")]
    [MainActionRoute]
    public class RestartDocumentReview : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public bool SetToReviewed { get; set; }

        /// <summary>
        /// Sent beside SetToReviewed; both are false unless the caller sets them.
        /// </summary>
        public bool ClearReviewerFlags { get; set; }
    }

    [Route("/Record/{Id}/RestoreFromRecycleBin", "POST")]
    [MainActionRoute]
    public class RestoreFromRecycleBin : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
    }

    [Route("/Record/{Id}/SetActionCost", "POST")]
    [MainActionRoute]
    public class SetActionCost : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public long RecordActionUri { get; set; }

        /// <summary>
        /// A decimal keeps base-10 amounts such as 12.50 exact; the lowercase name is also the
        /// field name callers send.
        /// </summary>
        public decimal newCost { get; set; }
    }

    [Route("/Record/{Id}/SetActionDuration", "POST")]
    [MainActionRoute]
    public class SetActionDuration : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public long RecordActionUri { get; set; }

        /// <summary>
        /// The new duration is sent in three parts; 1 day 2 hours 30 minutes is NewDurationDays 1,
        /// NewDurationHours 2 and newDurationMinutes 30. These are plain ints, and the class
        /// applies no range to them.
        /// </summary>
        public int NewDurationDays { get; set; }

        public int NewDurationHours { get; set; }

        public int newDurationMinutes { get; set; }

        /// <summary>
        /// False when not sent.
        /// </summary>
        public bool AdjustProcedureOnly { get; set; }
    }

    [Route("/Record/{Id}/SetActionNotes", "POST")]
    [MainActionRoute]
    public class SetActionNotes : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public long RecordActionUri { get; set; }

        /// <summary>
        /// The text to store as the notes of the action given by RecordActionUri.
        /// </summary>
        public string NewNotes { get; set; }
    }

    [Route("/Record/{Id}/SetAsDraft", "POST")]
    [MainActionRoute]
    public class SetAsDraft : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
    }

    [Route("/Record/{Id}/SetAsFinal", "POST")]
    [MainActionRoute]
    public class SetAsFinal : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// False when not sent.
        /// </summary>
        public bool RemoveOldRevisions { get; set; }
    }

    [Route("/Record/{Id}/SetAssignee", "POST")]
    [MainActionRoute]
    public class SetAssignee : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Written with its full namespace, the only type in this file taken from ServiceAPI.Model
        /// rather than ServiceModel or SDK.
        /// </summary>
        public IXVEVO.GARROLOR.ServiceAPI.Model.AssigneeType AssigneeType { get; set; }

        /// <summary>The assignee when AssigneeType is OtherLocation.</summary>
        public LocationRef NewAssignee { get; set; }

        public TrimDateTime ActualTimeChangeOccurred { get; set; }

        public TrimDateTime DueForReturnByDate { get; set; }
    }

    [Route("/Record/{Id}/SetContainer", "POST")]
    [MainActionRoute]
    public class SetContainer : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public RecordRef NewContainer { get; set; }

        /// <summary>
        /// False when not sent.
        /// </summary>
        public bool SetCurrentLocationToHome { get; set; }
    }

    [Route("/Record/{Id}/SetCreatorLocation", "POST")]
    [MainActionRoute]
    public class SetCreatorLocation : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// The location to record as the record's creator.
        /// </summary>
        public LocationRef NewCreatorLocation { get; set; }
    }

    [Route("/Record/{Id}/SetHomeLocation", "POST")]
    [MainActionRoute]
    public class SetHomeLocation : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        public LocationRef NewHomeLocation { get; set; }

        /// <summary>Used when NewHomeLocation is not given.</summary>
        public SpaceRef NewHomeSpace { get; set; }

        /// <summary>
        /// False when not sent, so setting the home does not also change the assignee unless asked.
        /// </summary>
        public bool NewHomeAlsoSetAssignee { get; set; }
    }

    [Route("/Record/{Id}/TransferStorage", "POST")]
    [MainActionRoute]
    public class TransferStorage : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// The lowercase name is also the field name callers send.
        /// </summary>
        public ElectronicStoreRef newDocumentStore { get; set; }

        public bool TransferRevisionsAndRenditionsInSameStore { get; set; }
    }

    [Route("/Record/{Id}/TransferStorageInPlace", "POST")]
    [MainActionRoute]
    public class TransferStorageInPlace : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Carried beside NewDocumentStoreId; a caller can send the store as a reference, as a
        /// string id, or both.
        /// </summary>
        public ElectronicStoreRef newDocumentStore { get; set; }

        public string NewDocumentStoreId { get; set; }
    }

    [Route("/Record/{Id}/UncompleteAction", "POST")]
    [MainActionRoute]
    public class UncompleteAction : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// The completed action to mark as not complete, by its Uri.
        /// </summary>
        public long RecordActionUri { get; set; }
    }

    [Route("/Record/{Id}/UndoCheckout", "POST")]
    [MainActionRoute]
    public class UndoCheckout : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// Free text sent with the undo; null when not sent.
        /// </summary>
        public string Comments { get; set; }
    }

    [Route("/Record/{Id}/Undispose", "POST")]
    [MainActionRoute]
    public class Undispose : BaseMainObjectMethod, IReturn<RecordsResponse>
    {
        /// <summary>
        /// False when not sent.
        /// </summary>
        public bool ContinueOnError { get; set; }
    }
}
