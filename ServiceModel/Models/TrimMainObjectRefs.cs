/*
 * Defines the references by which requests and responses point at records, locations and the other
 * main object types. TrimMainObjectRef holds the identifying data: a Uri, or when that is 0, a
 * FindBy search text, plus the display strings and optional values of the referenced object that a
 * response may fill in. Each subclass only calls the base constructor with its own BaseObjectTypes
 * value, so a new instance already knows its type. A few subclasses add find keys or extra
 * property values. The caveat and user label references add a nullable Remove flag.
 */
using System.Runtime.Serialization;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// A reference to a main object: by Uri, or by a search text (FindBy) that must find exactly
    /// one object. As a property value it also carries the object's display string.
    /// </summary>
    [DataContract]
    public class TrimMainObjectRef : ITrimProperty, ITrimObject
    {
        /// <summary>
        /// Leaves TrimType at the enum's default until a caller or serializer sets it; the typed
        /// subclasses avoid this by using the other constructor.
        /// </summary>
        public TrimMainObjectRef() { }

        /// <summary>
        /// Every subclass in this file chains here to fix its type, so a typed reference never
        /// needs TrimType set by hand.
        /// </summary>
        public TrimMainObjectRef(BaseObjectTypes trimType) { TrimType = trimType; }

        /// <summary>
        /// A non-zero Uri identifies the object directly and wins over every other identifying
        /// value, as ToString shows; 0 means the object is named some other way.
        /// </summary>
        [DataMember]
        public long Uri { get; set; }

        /// <summary>
        /// Tells the server which kind of object Uri or FindBy points at, since the same Uri or
        /// search text could match objects of different types.
        /// </summary>
        [DataMember]
        public BaseObjectTypes TrimType { get; set; }

        /// <summary>A search text that finds the object when Uri is 0.</summary>
        [DataMember]
        public string FindBy { get; set; }

        /// <summary>
        /// ToString falls back to this when Uri is 0 and FindBy is null.
        /// </summary>
        [DataMember]
        public string NameString { get; set; }

        /// <summary>
        /// The last fallback of ToString, used only when Uri is 0 and both FindBy and NameString
        /// are null.
        /// </summary>
        [DataMember]
        public string StringValue { get; set; }

        // Values of the referenced object a response may carry.

        [DataMember]
        public TrimStringProperty Name { get; set; }

        /// <summary>
        /// Filled only in responses, alongside Name and ToolTip, to describe the referenced object;
        /// it plays no part in identifying it.
        /// </summary>
        [DataMember]
        public TrimIcon Icon { get; set; }

        [DataMember]
        public string ToolTip { get; set; }

        /// <summary>User-defined field values of the referenced object, when asked for.</summary>
        [DataMember]
        public FieldDictionary Fields { get; set; }

        /// <summary>
        /// Returns null for every reference, so a reference never reports a pass-through error of
        /// its own.
        /// </summary>
        public string GetPassThroughError()
        {
            return null;
        }

        /// <summary>
        /// Picks the first identifying value present: Uri 42 gives "42"; Uri 0, FindBy null and
        /// NameString "Smith" give "Smith"; Uri 0 with FindBy, NameString and StringValue all null
        /// gives null, so callers must handle a null string.
        /// </summary>
        public override string ToString()
        {
            return Uri != 0 ? Uri.ToString() : (FindBy ?? NameString ?? StringValue);
        }
    }

    /// <summary>A reference to a record, also findable by its number.</summary>
    [DataContract]
    public class RecordRef : TrimMainObjectRef
    {
        /// <summary>
        /// Fixes TrimType to Record for every new record reference.
        /// </summary>
        public RecordRef() : base(BaseObjectTypes.Record) { }

        /// <summary>
        /// Serialized under the key RecordTitle, not Title, so a client reads and writes that key;
        /// renaming the property does not change the key, but changing Name does.
        /// </summary>
        [DataMember(Name = "RecordTitle")]
        public TrimStringProperty Title { get; set; }

        /// <summary>
        /// The record number as a plain string; ToString ignores it, so a reference that carries
        /// only a Number prints as null.
        /// </summary>
        [DataMember]
        public string Number { get; set; }
    }

    /// <summary>A reference to a location, also findable by its names, id number, e-mail address or birth date.</summary>
    [DataContract]
    public class LocationRef : TrimMainObjectRef
    {
        /// <summary>
        /// Fixes TrimType to Location for every new location reference.
        /// </summary>
        public LocationRef() : base(BaseObjectTypes.Location) { }

        /// <summary>
        /// Like the other location names below, a plain string that ToString ignores; only Uri,
        /// FindBy, NameString and StringValue affect it.
        /// </summary>
        [DataMember]
        public string SortName { get; set; }

        [DataMember]
        public string FullFormattedName { get; set; }

        [DataMember]
        public string IdNumber { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public string Surname { get; set; }

        [DataMember]
        public string GivenNames { get; set; }

        [DataMember]
        public string Initials { get; set; }

        /// <summary>
        /// Held as a TrimDateTime rather than a string, unlike the other location keys.
        /// </summary>
        [DataMember]
        public TrimDateTime DateOfBirth { get; set; }
    }

    /// <summary>A caveat of a security profile; Remove takes it off the profile.</summary>
    [DataContract]
    public class SecurityCaveatRef : TrimMainObjectRef, IRemoveAble
    {
        /// <summary>
        /// Fixes TrimType to SecurityCaveat; TrimSecurityProfile keeps a list of these as its
        /// caveats.
        /// </summary>
        public SecurityCaveatRef() : base(BaseObjectTypes.SecurityCaveat) { }

        /// <summary>
        /// Serialized as SecurityCaveatAbbreviation, so it does not clash with the
        /// SecurityLevelAbbreviation key of a security level reference.
        /// </summary>
        [DataMember(Name = "SecurityCaveatAbbreviation")]
        public TrimStringProperty Abbreviation { get; set; }

        /// <summary>
        /// A typed integer property rather than a string, serialized as SecurityCaveatCaveatNumber.
        /// </summary>
        [DataMember(Name = "SecurityCaveatCaveatNumber")]
        public TrimProperty<int> CaveatNumber { get; set; }

        /// <summary>
        /// Nullable, so a caveat can carry null, false or true; only the value true is described as
        /// taking the caveat off the profile.
        /// </summary>
        [DataMember]
        public bool? Remove { get; set; }
    }

    /// <summary>A user label; Remove detaches it.</summary>
    [DataContract]
    public class UserLabelRef : TrimMainObjectRef, IRemoveAble
    {
        /// <summary>
        /// Fixes TrimType to UserLabel.
        /// </summary>
        public UserLabelRef() : base(BaseObjectTypes.UserLabel) { }

        /// <summary>
        /// Nullable like the caveat's flag, giving three states: null, false and true.
        /// </summary>
        [DataMember]
        public bool? Remove { get; set; }
    }

    /// <summary>
    /// This class and most of those below add nothing but their type: a new instance has TrimType
    /// set and every other member at its default.
    /// </summary>
    [DataContract]
    public class ActionDefRef : TrimMainObjectRef
    {
        public ActionDefRef() : base(BaseObjectTypes.ActionDef) { }
    }

    [DataContract]
    public class ActivityRef : TrimMainObjectRef
    {
        public ActivityRef() : base(BaseObjectTypes.Activity) { }
    }

    [DataContract]
    public class AgendaItemRef : TrimMainObjectRef
    {
        public AgendaItemRef() : base(BaseObjectTypes.AgendaItem) { }
    }

    [DataContract]
    public class AgendaItemTypeRef : TrimMainObjectRef
    {
        public AgendaItemTypeRef() : base(BaseObjectTypes.AgendaItemType) { }
    }

    [DataContract]
    public class AlertRef : TrimMainObjectRef
    {
        public AlertRef() : base(BaseObjectTypes.Alert) { }
    }

    [DataContract]
    public class ArchiveEventRef : TrimMainObjectRef
    {
        public ArchiveEventRef() : base(BaseObjectTypes.ArchiveEvent) { }
    }

    [DataContract]
    public class AutoPartRuleRef : TrimMainObjectRef
    {
        public AutoPartRuleRef() : base(BaseObjectTypes.AutoPartRule) { }
    }

    [DataContract]
    public class CensusRef : TrimMainObjectRef
    {
        public CensusRef() : base(BaseObjectTypes.Census) { }
    }

    [DataContract]
    public class CheckinPlaceRef : TrimMainObjectRef
    {
        public CheckinPlaceRef() : base(BaseObjectTypes.CheckinPlace) { }
    }

    [DataContract]
    public class CheckinStyleRef : TrimMainObjectRef
    {
        public CheckinStyleRef() : base(BaseObjectTypes.CheckinStyle) { }
    }

    /// <summary>
    /// A classification reference; it carries only the base members.
    /// </summary>
    [DataContract]
    public class ClassificationRef : TrimMainObjectRef
    {
        public ClassificationRef() : base(BaseObjectTypes.Classification) { }
    }

    [DataContract]
    public class CommunicationRef : TrimMainObjectRef
    {
        public CommunicationRef() : base(BaseObjectTypes.Communication) { }
    }

    [DataContract]
    public class ConsignmentRef : TrimMainObjectRef
    {
        public ConsignmentRef() : base(BaseObjectTypes.Consignment) { }
    }

    [DataContract]
    public class ConsignmentApproverRef : TrimMainObjectRef
    {
        public ConsignmentApproverRef() : base(BaseObjectTypes.ConsignmentApprover) { }
    }

    [DataContract]
    public class ConsignmentIssueRef : TrimMainObjectRef
    {
        public ConsignmentIssueRef() : base(BaseObjectTypes.ConsignmentIssue) { }
    }

    [DataContract]
    public class ConsignmentRejectionRef : TrimMainObjectRef
    {
        public ConsignmentRejectionRef() : base(BaseObjectTypes.ConsignmentRejection) { }
    }

    [DataContract]
    public class DatabaseRef : TrimMainObjectRef
    {
        public DatabaseRef() : base(BaseObjectTypes.Database) { }
    }

    [DataContract]
    public class DocumentQueueRef : TrimMainObjectRef
    {
        public DocumentQueueRef() : base(BaseObjectTypes.DocumentQueue) { }
    }

    [DataContract]
    public class ElectronicStoreRef : TrimMainObjectRef
    {
        public ElectronicStoreRef() : base(BaseObjectTypes.ElectronicStore) { }
    }

    [DataContract]
    public class ExternalWorkflowRef : TrimMainObjectRef
    {
        public ExternalWorkflowRef() : base(BaseObjectTypes.ExternalWorkflow) { }
    }

    [DataContract]
    public class ExternalWorkflowTaskRef : TrimMainObjectRef
    {
        public ExternalWorkflowTaskRef() : base(BaseObjectTypes.ExternalWorkflowTask) { }
    }

    [DataContract]
    public class ExternalWorkflowTypeRef : TrimMainObjectRef
    {
        public ExternalWorkflowTypeRef() : base(BaseObjectTypes.ExternalWorkflowType) { }
    }

    /// <summary>
    /// TrimSearchClause uses this type for the field that a field search searches by.
    /// </summary>
    [DataContract]
    public class FieldDefinitionRef : TrimMainObjectRef
    {
        public FieldDefinitionRef() : base(BaseObjectTypes.FieldDefinition) { }
    }

    [DataContract]
    public class HistoryRef : TrimMainObjectRef
    {
        public HistoryRef() : base(BaseObjectTypes.History) { }
    }

    [DataContract]
    public class HoldRef : TrimMainObjectRef
    {
        public HoldRef() : base(BaseObjectTypes.Hold) { }
    }

    [DataContract]
    public class HtmlLayoutRef : TrimMainObjectRef
    {
        public HtmlLayoutRef() : base(BaseObjectTypes.HtmlLayout) { }
    }

    [DataContract]
    public class JurisdictionRef : TrimMainObjectRef
    {
        public JurisdictionRef() : base(BaseObjectTypes.Jurisdiction) { }
    }

    [DataContract]
    public class KeywordRef : TrimMainObjectRef
    {
        public KeywordRef() : base(BaseObjectTypes.Keyword) { }
    }

    [DataContract]
    public class LookupItemRef : TrimMainObjectRef
    {
        public LookupItemRef() : base(BaseObjectTypes.LookupItem) { }
    }

    [DataContract]
    public class LookupSetRef : TrimMainObjectRef
    {
        public LookupSetRef() : base(BaseObjectTypes.LookupSet) { }
    }

    [DataContract]
    public class MailTemplateRef : TrimMainObjectRef
    {
        public MailTemplateRef() : base(BaseObjectTypes.MailTemplate) { }
    }

    [DataContract]
    public class MeetingRef : TrimMainObjectRef
    {
        public MeetingRef() : base(BaseObjectTypes.Meeting) { }
    }

    [DataContract]
    public class MeetingTypeRef : TrimMainObjectRef
    {
        public MeetingTypeRef() : base(BaseObjectTypes.MeetingType) { }
    }

    [DataContract]
    public class MetadataRuleRef : TrimMainObjectRef
    {
        public MetadataRuleRef() : base(BaseObjectTypes.MetadataRule) { }
    }

    [DataContract]
    public class MinuteItemRef : TrimMainObjectRef
    {
        public MinuteItemRef() : base(BaseObjectTypes.MinuteItem) { }
    }

    [DataContract]
    public class MinuteItemTypeRef : TrimMainObjectRef
    {
        public MinuteItemTypeRef() : base(BaseObjectTypes.MinuteItemType) { }
    }

    [DataContract]
    public class NotificationRef : TrimMainObjectRef
    {
        public NotificationRef() : base(BaseObjectTypes.Notification) { }
    }

    [DataContract]
    public class OfflineRecordRef : TrimMainObjectRef
    {
        public OfflineRecordRef() : base(BaseObjectTypes.OfflineRecord) { }
    }

    /// <summary>
    /// Fixes TrimType to Origin; it adds no members of its own.
    /// </summary>
    [DataContract]
    public class OriginRef : TrimMainObjectRef
    {
        public OriginRef() : base(BaseObjectTypes.Origin) { }
    }

    [DataContract]
    public class OriginHistoryRef : TrimMainObjectRef
    {
        public OriginHistoryRef() : base(BaseObjectTypes.OriginHistory) { }
    }

    [DataContract]
    public class RecordActionRef : TrimMainObjectRef
    {
        public RecordActionRef() : base(BaseObjectTypes.RecordAction) { }
    }

    /// <summary>
    /// Fixes TrimType to RecordType; the type of a record is referenced by Uri or FindBy like any
    /// other object.
    /// </summary>
    [DataContract]
    public class RecordTypeRef : TrimMainObjectRef
    {
        public RecordTypeRef() : base(BaseObjectTypes.RecordType) { }
    }

    [DataContract]
    public class ReportRef : TrimMainObjectRef
    {
        public ReportRef() : base(BaseObjectTypes.Report) { }
    }

    [DataContract]
    public class ReportBitmapRef : TrimMainObjectRef
    {
        public ReportBitmapRef() : base(BaseObjectTypes.ReportBitmap) { }
    }

    [DataContract]
    public class RequestRef : TrimMainObjectRef
    {
        public RequestRef() : base(BaseObjectTypes.Request) { }
    }

    [DataContract]
    public class SavedSearchRef : TrimMainObjectRef
    {
        public SavedSearchRef() : base(BaseObjectTypes.SavedSearch) { }
    }

    [DataContract]
    public class ScheduleRef : TrimMainObjectRef
    {
        public ScheduleRef() : base(BaseObjectTypes.Schedule) { }
    }

    [DataContract]
    public class ScheduledTaskRef : TrimMainObjectRef
    {
        public ScheduledTaskRef() : base(BaseObjectTypes.ScheduledTask) { }
    }

    [DataContract]
    public class SearchFormRef : TrimMainObjectRef
    {
        public SearchFormRef() : base(BaseObjectTypes.SearchForm) { }
    }

    [DataContract]
    public class SecurityGuideRef : TrimMainObjectRef
    {
        public SecurityGuideRef() : base(BaseObjectTypes.SecurityGuide) { }
    }

    /// <summary>The security level of a security profile.</summary>
    [DataContract]
    public class SecurityLevelRef : TrimMainObjectRef
    {
        /// <summary>
        /// Fixes TrimType to SecurityLevel; TrimSecurityProfile holds one of these as its level.
        /// </summary>
        public SecurityLevelRef() : base(BaseObjectTypes.SecurityLevel) { }

        /// <summary>
        /// Serialized as SecurityLevelAbbreviation, so it does not clash with the caveat's key of
        /// the same property name.
        /// </summary>
        [DataMember(Name = "SecurityLevelAbbreviation")]
        public TrimStringProperty Abbreviation { get; set; }

        /// <summary>
        /// A typed integer, serialized as SecurityLevelLevelNumber; as with the other values here,
        /// it describes the level and does not identify it.
        /// </summary>
        [DataMember(Name = "SecurityLevelLevelNumber")]
        public TrimProperty<int> LevelNumber { get; set; }
    }

    [DataContract]
    public class SharePointItemRef : TrimMainObjectRef
    {
        public SharePointItemRef() : base(BaseObjectTypes.SharePointItem) { }
    }

    [DataContract]
    public class SpaceRef : TrimMainObjectRef
    {
        public SpaceRef() : base(BaseObjectTypes.Space) { }
    }

    [DataContract]
    public class StopWordRef : TrimMainObjectRef
    {
        public StopWordRef() : base(BaseObjectTypes.StopWord) { }
    }

    [DataContract]
    public class TodoItemRef : TrimMainObjectRef
    {
        public TodoItemRef() : base(BaseObjectTypes.TodoItem) { }
    }

    [DataContract]
    public class WordRef : TrimMainObjectRef
    {
        public WordRef() : base(BaseObjectTypes.Word) { }
    }

    [DataContract]
    public class WorkflowRef : TrimMainObjectRef
    {
        public WorkflowRef() : base(BaseObjectTypes.Workflow) { }
    }

    [DataContract]
    public class WorkflowTemplateRef : TrimMainObjectRef
    {
        public WorkflowTemplateRef() : base(BaseObjectTypes.WorkflowTemplate) { }
    }

    [DataContract]
    public class WorkingCopyRef : TrimMainObjectRef
    {
        public WorkingCopyRef() : base(BaseObjectTypes.WorkingCopy) { }
    }

    [DataContract]
    public class ZipCodeRef : TrimMainObjectRef
    {
        /// <summary>
        /// The last typed reference; like its neighbours it only fixes TrimType, here to ZipCode.
        /// </summary>
        public ZipCodeRef() : base(BaseObjectTypes.ZipCode) { }
    }
}
