/*
 * Defines one data-contract class for each kind of records-server object; each class derives from
 * TrimMainObject and passes its own BaseObjectTypes member to the base constructor, so an instance
 * made with a bare new() already carries its object kind. Each class also implements
 * ServiceStack's IReturn<T>, which names the response type a typed ServiceStack client
 * deserializes the reply into when the object is sent as a request. Because the classes are marked
 * DataContract, only members marked DataMember are serialized, and a Name on the attribute sets
 * the wire key, which often differs from the C# property name. Enum-typed members draw on two sets
 * of enums: names qualified with the SDK alias use the SDK's enums, while unqualified names
 * resolve to the ServiceModel enums declared in this namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// Adds no members of its own, so everything it serializes is declared in TrimMainObject; the
    /// other member-less classes below, such as AgendaItem and Alert, work the same way.
    /// </summary>
    [DataContract]
    public class ActionDef : TrimMainObject, IReturn<ActionDefsResponse>
    {
        public ActionDef() : base(BaseObjectTypes.ActionDef) { }
    }

    /// <summary>
    /// Besides notes and the three inputs for a new activity, Activity carries six child lists
    /// whose element types belong to activities, such as ActivityDocument.
    /// </summary>
    [DataContract]
    public class Activity : TrimMainObject, IReturn<ActivitiesResponse>
    {
        public Activity() : base(BaseObjectTypes.Activity) { }

        /// <summary>
        /// The key is ActivityNotes, not Notes: each class here with a Notes member puts its own
        /// name in front of the key (ArchiveEventNotes, CensusNotes and so on), so editing this
        /// Name changes the key clients must send and read.
        /// </summary>
        [DataMember(Name = "ActivityNotes")]
        public string Notes { get; set; }

        /// <summary>The template of a new activity.</summary>
        [DataMember(Name = "ActivityTemplate")]
        public WorkflowTemplateRef Template { get; set; }

        /// <summary>The workflow of a new activity.</summary>
        [DataMember(Name = "ActivityWorkflow")]
        public WorkflowRef Workflow { get; set; }

        /// <summary>The activity a new activity is a sub-activity of.</summary>
        [DataMember(Name = "ActivityParentActivityId")]
        public TrimProperty<long> ParentActivityId { get; set; }

        /// <summary>
        /// Child lists carry no Name, so each key is the property name itself, here
        /// ChildAuthorizations.
        /// </summary>
        [DataMember]
        public List<ActivityAuthorization> ChildAuthorizations { get; set; }

        [DataMember]
        public List<ActivityDocument> ChildDocuments { get; set; }

        [DataMember]
        public List<ActivityEscalation> ChildEscalations { get; set; }

        [DataMember]
        public List<ActivityResult> ChildResults { get; set; }

        [DataMember]
        public List<ActivityStartCondition> ChildStartConditions { get; set; }

        [DataMember]
        public List<ActivityEmailRecipient> ChildEmailRecipients { get; set; }
    }

    [DataContract]
    public class AgendaItem : TrimMainObject, IReturn<AgendaItemsResponse>
    {
        public AgendaItem() : base(BaseObjectTypes.AgendaItem) { }
    }

    [DataContract]
    public class AgendaItemType : TrimMainObject, IReturn<AgendaItemTypesResponse>
    {
        public AgendaItemType() : base(BaseObjectTypes.AgendaItemType) { }

        /// <summary>
        /// Keyed ChildAttachments after the property name; its elements are
        /// AgendaItemTypeAttachment objects.
        /// </summary>
        [DataMember]
        public List<AgendaItemTypeAttachment> ChildAttachments { get; set; }
    }

    [DataContract]
    public class Alert : TrimMainObject, IReturn<AlertsResponse>
    {
        public Alert() : base(BaseObjectTypes.Alert) { }
    }

    /// <summary>
    /// OccurrenceType below is typed SDK.ArchiveEventOccurrenceType, so it takes the SDK's enum,
    /// not the ServiceModel enum of the same name declared in this namespace.
    /// </summary>
    [DataContract]
    public class ArchiveEvent : TrimMainObject, IReturn<ArchiveEventsResponse>
    {
        public ArchiveEvent() : base(BaseObjectTypes.ArchiveEvent) { }

        [DataMember(Name = "ArchiveEventNotes")]
        public string Notes { get; set; }

        /// <summary>What makes the event occur; needed to make one.</summary>
        [DataMember]
        public TrimProperty<SDK.ArchiveEventOccurrenceType> OccurrenceType { get; set; }

        /// <summary>
        /// Keyed ChildOccurrences; its elements are ArchiveEventOccurrence objects.
        /// </summary>
        [DataMember]
        public List<ArchiveEventOccurrence> ChildOccurrences { get; set; }
    }

    [DataContract]
    public class AutoPartRule : TrimMainObject, IReturn<AutoPartRulesResponse>
    {
        public AutoPartRule() : base(BaseObjectTypes.AutoPartRule) { }
    }

    /// <summary>
    /// Its IReturn names CensusCollectionResponse, so a typed ServiceStack client that sends a
    /// Census gets that type back.
    /// </summary>
    [DataContract]
    public class Census : TrimMainObject, IReturn<CensusCollectionResponse>
    {
        public Census() : base(BaseObjectTypes.Census) { }

        [DataMember(Name = "CensusNotes")]
        public string Notes { get; set; }
    }

    [DataContract]
    public class CheckinPlace : TrimMainObject, IReturn<CheckinPlacesResponse>
    {
        public CheckinPlace() : base(BaseObjectTypes.CheckinPlace) { }

        /// <summary>The check-in style a new place belongs to.</summary>
        [DataMember(Name = "CheckinPlaceCheckinAs")]
        public CheckinStyleRef CheckinAs { get; set; }

        /// <summary>
        /// Qualified with SDK, so this member takes the SDK's CheckinPlaceTypes, not the
        /// ServiceModel CheckinPlaceTypes in this namespace; dropping the prefix would switch it to
        /// the latter.
        /// </summary>
        [DataMember]
        public TrimProperty<SDK.CheckinPlaceTypes> PlaceType { get; set; }

        /// <summary>
        /// Keyed CheckinPlacePlaceId: the class name goes in front of the property name PlaceId.
        /// </summary>
        [DataMember(Name = "CheckinPlacePlaceId")]
        public TrimStringProperty PlaceId { get; set; }
    }

    [DataContract]
    public class CheckinStyle : TrimMainObject, IReturn<CheckinStylesResponse>
    {
        public CheckinStyle() : base(BaseObjectTypes.CheckinStyle) { }

        [DataMember(Name = "CheckinStyleNotes")]
        public string Notes { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays null and can be told apart from an explicit false.
        /// </summary>
        [DataMember]
        public bool? NeedsDataEntryForm { get; set; }

        /// <summary>
        /// The DataEntryForm it holds is keyed RecordDataEntryForm, the property name, with no
        /// CheckinStyle prefix.
        /// </summary>
        [DataMember]
        public DataEntryForm RecordDataEntryForm { get; set; }
    }

    [DataContract]
    public class Classification : TrimMainObject, IReturn<ClassificationsResponse>
    {
        public Classification() : base(BaseObjectTypes.Classification) { }

        [DataMember(Name = "ClassificationNotes")]
        public string Notes { get; set; }

        /// <summary>
        /// ChildPattern and RecordPattern are TrimStringProperty members keyed
        /// ClassificationChildPattern and ClassificationRecordPattern.
        /// </summary>
        [DataMember(Name = "ClassificationChildPattern")]
        public TrimStringProperty ChildPattern { get; set; }

        [DataMember(Name = "ClassificationRecordPattern")]
        public TrimStringProperty RecordPattern { get; set; }

        /// <summary>
        /// Keyed DefaultAccessControlList with no class prefix; RecordType declares a member with
        /// the same name, type and key.
        /// </summary>
        [DataMember]
        public TrimAccessControlList DefaultAccessControlList { get; set; }
    }

    [DataContract]
    public class Communication : TrimMainObject, IReturn<CommunicationsResponse>
    {
        public Communication() : base(BaseObjectTypes.Communication) { }

        [DataMember(Name = "CommunicationNotes")]
        public string Notes { get; set; }

        /// <summary>
        /// Keyed ChildDetails after the property name; its elements are CommunicationDetail
        /// objects.
        /// </summary>
        [DataMember]
        public List<CommunicationDetail> ChildDetails { get; set; }
    }

    /// <summary>
    /// DisposalMethod uses the unqualified DisposalType, which resolves to the ServiceModel enum in
    /// this namespace (None 0, Destroy 1, Transfer 2, ArchiveLocal 3, ArchiveInterim 4), not to an
    /// SDK enum.
    /// </summary>
    [DataContract]
    public class Consignment : TrimMainObject, IReturn<ConsignmentsResponse>
    {
        public Consignment() : base(BaseObjectTypes.Consignment) { }

        [DataMember(Name = "ConsignmentNotes")]
        public string Notes { get; set; }

        /// <summary>How the consignment disposes of its records; needed to make one.</summary>
        [DataMember(Name = "Consignment_Disposal")]
        public TrimProperty<DisposalType> DisposalMethod { get; set; }

        /// <summary>
        /// The keys Consignment_CutoffDate, Consignment_Number and Consignment_Description, like
        /// Consignment_Disposal above, put an underscore after the class name, while
        /// ConsignmentNotes and the boolean keys below do not; both spellings live in this one
        /// class and each must be matched as written.
        /// </summary>
        [DataMember(Name = "Consignment_CutoffDate")]
        public TrimDateTime CutoffDate { get; set; }

        [DataMember(Name = "Consignment_Number")]
        public TrimStringProperty Number { get; set; }

        [DataMember(Name = "Consignment_Description")]
        public TrimStringProperty Description { get; set; }

        /// <summary>The records of a new consignment: a record search ...</summary>
        [DataMember]
        public string QueryString { get; set; }

        /// <summary>... and its filter.</summary>
        [DataMember]
        public string FilterString { get; set; }

        /// <summary>
        /// The six options from here on are TrimProperty&lt;bool&gt; members keyed with a
        /// run-together Consignment prefix, for example ConsignmentAllowOnHold.
        /// </summary>
        [DataMember(Name = "ConsignmentSelectingTopContainers")]
        public TrimProperty<bool> SelectingTopContainers { get; set; }

        [DataMember(Name = "ConsignmentAllowOnHold")]
        public TrimProperty<bool> AllowOnHold { get; set; }

        [DataMember(Name = "ConsignmentOwnerApproval")]
        public TrimProperty<bool> OwnerApproval { get; set; }

        [DataMember(Name = "ConsignmentUseOwnerAdminForApproval")]
        public TrimProperty<bool> UseOwnerAdminForApproval { get; set; }

        [DataMember(Name = "ConsignmentOnlyScheduledDisposal")]
        public TrimProperty<bool> OnlyScheduledDisposal { get; set; }

        [DataMember(Name = "ConsignmentAllowOutsideSchedule")]
        public TrimProperty<bool> AllowOutsideSchedule { get; set; }

        /// <summary>
        /// No Name, so the key is ExtraLocationsToApprove; its elements are LocationRef values.
        /// </summary>
        [DataMember]
        public List<LocationRef> ExtraLocationsToApprove { get; set; }
    }

    [DataContract]
    public class ConsignmentApprover : TrimMainObject, IReturn<ConsignmentApproversResponse>
    {
        public ConsignmentApprover() : base(BaseObjectTypes.ConsignmentApprover) { }
    }

    [DataContract]
    public class ConsignmentIssue : TrimMainObject, IReturn<ConsignmentIssuesResponse>
    {
        public ConsignmentIssue() : base(BaseObjectTypes.ConsignmentIssue) { }
    }

    [DataContract]
    public class ConsignmentRejection : TrimMainObject, IReturn<ConsignmentRejectionsResponse>
    {
        public ConsignmentRejection() : base(BaseObjectTypes.ConsignmentRejection) { }

        /// <summary>
        /// Keyed ConsignmentReject_RecordUri while the member is a RecordRef named Record; the key
        /// prefix ConsignmentReject_ is shorter than the class name ConsignmentRejection.
        /// </summary>
        [DataMember(Name = "ConsignmentReject_RecordUri")]
        public RecordRef Record { get; set; }

        /// <summary>
        /// Keyed ConsignmentReject_Reason, with the same shortened prefix.
        /// </summary>
        [DataMember(Name = "ConsignmentReject_Reason")]
        public TrimStringProperty RejectReason { get; set; }
    }

    [DataContract]
    public class Database : TrimMainObject, IReturn<DatabasesResponse>
    {
        public Database() : base(BaseObjectTypes.Database) { }

        /// <summary>
        /// An array of the SDK's LicenseTypes, reached through the SDK alias.
        /// </summary>
        [DataMember]
        public SDK.LicenseTypes[] LicensedModules { get; set; }

        /// <summary>
        /// Activated and licensed product features are two separate arrays of SDK.ProductFeatures,
        /// so one feature value can be present in one array and absent from the other.
        /// </summary>
        [DataMember]
        public SDK.ProductFeatures[] ActivatedProductFeatures { get; set; }

        [DataMember]
        public SDK.ProductFeatures[] LicensedProductFeatures { get; set; }

        /// <summary>
        /// Same MultiFieldSearchForm type and DefinitionForm key as SearchForm.DefinitionForm.
        /// </summary>
        [DataMember]
        public MultiFieldSearchForm DefinitionForm { get; set; }
    }

    [DataContract]
    public class DocumentQueue : TrimMainObject, IReturn<DocumentQueuesResponse>
    {
        public DocumentQueue() : base(BaseObjectTypes.DocumentQueue) { }
    }

    /// <summary>
    /// StoreType below is typed SDK.StoreType, so it takes the SDK enum rather than the
    /// ServiceModel StoreType in this namespace.
    /// </summary>
    [DataContract]
    public class ElectronicStore : TrimMainObject, IReturn<ElectronicStoresResponse>
    {
        public ElectronicStore() : base(BaseObjectTypes.ElectronicStore) { }

        /// <summary>The kind of store; needed to make one.</summary>
        [DataMember]
        public TrimProperty<SDK.StoreType> StoreType { get; set; }
    }

    [DataContract]
    public class ExternalWorkflow : TrimMainObject, IReturn<ExternalWorkflowsResponse>
    {
        public ExternalWorkflow() : base(BaseObjectTypes.ExternalWorkflow) { }

        /// <summary>
        /// Named Comments, not Notes, and keyed ExternalWorkflowComments; Jurisdiction and
        /// LookupItem use the same pattern, with their own class name as the prefix.
        /// </summary>
        [DataMember(Name = "ExternalWorkflowComments")]
        public string Comments { get; set; }
    }

    [DataContract]
    public class ExternalWorkflowTask : TrimMainObject, IReturn<ExternalWorkflowTasksResponse>
    {
        public ExternalWorkflowTask() : base(BaseObjectTypes.ExternalWorkflowTask) { }
    }

    [DataContract]
    public class ExternalWorkflowType : TrimMainObject, IReturn<ExternalWorkflowTypesResponse>
    {
        public ExternalWorkflowType() : base(BaseObjectTypes.ExternalWorkflowType) { }
    }

    [DataContract]
    public class FieldDefinition : TrimMainObject, IReturn<FieldDefinitionsResponse>
    {
        public FieldDefinition() : base(BaseObjectTypes.FieldDefinition) { }

        /// <summary>
        /// An array of BaseObjectTypes, the same enum the constructors in this file pass to
        /// TrimMainObject.
        /// </summary>
        [DataMember]
        public BaseObjectTypes[] CanSearch { get; set; }

        /// <summary>
        /// Typed SDK.LocationType, while Location.TypeOfLocation uses the unqualified ServiceModel
        /// LocationType, so the two members hold values of different enums.
        /// </summary>
        [DataMember]
        public SDK.LocationType[] ValidLocationTypes { get; set; }
    }

    [DataContract]
    public class History : TrimMainObject, IReturn<HistoryCollectionResponse>
    {
        public History() : base(BaseObjectTypes.History) { }

        /// <summary>
        /// Holds a TrimMainObjectSearch keyed Search, with no History prefix.
        /// </summary>
        [DataMember]
        public TrimMainObjectSearch Search { get; set; }
    }

    [DataContract]
    public class Hold : TrimMainObject, IReturn<HoldsResponse>
    {
        public Hold() : base(BaseObjectTypes.Hold) { }

        [DataMember(Name = "HoldNotes")]
        public string Notes { get; set; }

        /// <summary>The number of records the last AddRecordsToHold, RemoveRecordsFromHold or RemoveAllRecordsFromHold on this hold added or removed.</summary>
        [DataMember]
        public long? AddedCount { get; set; }
    }

    [DataContract]
    public class HtmlLayout : TrimMainObject, IReturn<HtmlLayoutsResponse>
    {
        public HtmlLayout() : base(BaseObjectTypes.HtmlLayout) { }
    }

    [DataContract]
    public class Jurisdiction : TrimMainObject, IReturn<JurisdictionsResponse>
    {
        public Jurisdiction() : base(BaseObjectTypes.Jurisdiction) { }

        [DataMember(Name = "JurisdictionComments")]
        public string Comments { get; set; }

        /// <summary>
        /// Keyed ChildMembers; its elements are JurisdictionMember objects.
        /// </summary>
        [DataMember]
        public List<JurisdictionMember> ChildMembers { get; set; }
    }

    [DataContract]
    public class Keyword : TrimMainObject, IReturn<KeywordsResponse>
    {
        public Keyword() : base(BaseObjectTypes.Keyword) { }

        [DataMember(Name = "KeywordNotes")]
        public string Notes { get; set; }
    }

    [DataContract]
    public class Location : TrimMainObject, IReturn<LocationsResponse>
    {
        public Location() : base(BaseObjectTypes.Location) { }

        [DataMember(Name = "LocationNotes")]
        public string Notes { get; set; }

        /// <summary>The kind of location; needed to make one.</summary>
        [DataMember(Name = "LocationType")]
        public TrimProperty<LocationType> TypeOfLocation { get; set; }

        /// <summary>
        /// Keyed in lower case as permissions, the only lower-case Name in this file, while the
        /// property itself is Permissions.
        /// </summary>
        [DataMember(Name = "permissions")]
        public PermissionsDictionary Permissions { get; set; }

        /// <summary>
        /// No Name, so the key is SearchDefaults.
        /// </summary>
        [DataMember]
        public SearchDefaultsDictionary SearchDefaults { get; set; }
    }

    [DataContract]
    public class LocationEAddress : TrimMainObject, IReturn<LocationEAddressesResponse>
    {
        public LocationEAddress() : base(BaseObjectTypes.LocationEAddress) { }
    }

    [DataContract]
    public class LookupItem : TrimMainObject, IReturn<LookupItemsResponse>
    {
        public LookupItem() : base(BaseObjectTypes.LookupItem) { }

        [DataMember(Name = "LookupItemComments")]
        public string Comments { get; set; }

        /// <summary>The item a new item goes under ...</summary>
        [DataMember(Name = "LookupItemParent")]
        public LookupItemRef ParentItem { get; set; }

        /// <summary>... or the set it goes in.</summary>
        [DataMember(Name = "LookupItemLookupSet")]
        public LookupSetRef ParentSet { get; set; }
    }

    [DataContract]
    public class LookupSet : TrimMainObject, IReturn<LookupSetsResponse>
    {
        public LookupSet() : base(BaseObjectTypes.LookupSet) { }
    }

    [DataContract]
    public class MailTemplate : TrimMainObject, IReturn<MailTemplatesResponse>
    {
        public MailTemplate() : base(BaseObjectTypes.MailTemplate) { }
    }

    [DataContract]
    public class Meeting : TrimMainObject, IReturn<MeetingsResponse>
    {
        public Meeting() : base(BaseObjectTypes.Meeting) { }
    }

    [DataContract]
    public class MeetingType : TrimMainObject, IReturn<MeetingTypesResponse>
    {
        public MeetingType() : base(BaseObjectTypes.MeetingType) { }
    }

    [DataContract]
    public class MetadataRule : TrimMainObject, IReturn<MetadataRulesResponse>
    {
        public MetadataRule() : base(BaseObjectTypes.MetadataRule) { }
    }

    [DataContract]
    public class MinuteItem : TrimMainObject, IReturn<MinuteItemsResponse>
    {
        public MinuteItem() : base(BaseObjectTypes.MinuteItem) { }
    }

    [DataContract]
    public class MinuteItemType : TrimMainObject, IReturn<MinuteItemTypesResponse>
    {
        public MinuteItemType() : base(BaseObjectTypes.MinuteItemType) { }
    }

    [DataContract]
    public class Notification : TrimMainObject, IReturn<NotificationsResponse>
    {
        public Notification() : base(BaseObjectTypes.Notification) { }
    }

    [DataContract]
    public class OfflineRecord : TrimMainObject, IReturn<OfflineRecordsResponse>
    {
        public OfflineRecord() : base(BaseObjectTypes.OfflineRecord) { }

        /// <summary>
        /// A plain string keyed FileName, separate from FullFileName below, which is a
        /// TrimStringProperty keyed OfflineRecordFullFileName.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }

        [DataMember(Name = "OfflineRecordFullFileName")]
        public TrimStringProperty FullFileName { get; set; }

        [DataMember(Name = "OfflineRecordAutoCheckin")]
        public TrimProperty<bool> AutoCheckin { get; set; }

        /// <summary>
        /// A TrimProperty&lt;long&gt; keyed OfflineRecordRecordUri, where record links elsewhere in
        /// this file, such as Record.Container, use RecordRef.
        /// </summary>
        [DataMember(Name = "OfflineRecordRecordUri")]
        public TrimProperty<long> RecordUri { get; set; }
    }

    /// <summary>
    /// TypeOfOrigin uses the unqualified OriginType, the ServiceModel enum in this namespace, where
    /// Folder is 1 and Scanner is 4.
    /// </summary>
    [DataContract]
    public class Origin : TrimMainObject, IReturn<OriginsResponse>
    {
        public Origin() : base(BaseObjectTypes.Origin) { }

        [DataMember(Name = "OriginNotes")]
        public string Notes { get; set; }

        /// <summary>The kind of origin; needed to make one.</summary>
        [DataMember(Name = "OriginType")]
        public TrimProperty<OriginType> TypeOfOrigin { get; set; }
    }

    [DataContract]
    public class OriginHistory : TrimMainObject, IReturn<OriginHistorysResponse>
    {
        public OriginHistory() : base(BaseObjectTypes.OriginHistory) { }

        /// <summary>
        /// The explicit Name equals the property name, so the key is Name either way.
        /// </summary>
        [DataMember(Name = "Name")]
        public TrimStringProperty Name { get; set; }

        /// <summary>
        /// Keyed Origin; this OriginRef member shares its name with the Origin class above.
        /// </summary>
        [DataMember(Name = "Origin")]
        public OriginRef Origin { get; set; }

        [DataMember(Name = "OriginLocationUsed")]
        public TrimStringProperty OriginLocationUsed { get; set; }

        /// <summary>
        /// The five counters are TrimProperty&lt;long&gt; members: records have created, in-error
        /// and updated counts, while locations have only created and in-error counts.
        /// </summary>
        [DataMember(Name = "OriginHistoryRecordsCreated")]
        public TrimProperty<long> RecordsCreated { get; set; }

        [DataMember(Name = "OriginHistoryRecordsInError")]
        public TrimProperty<long> RecordsInError { get; set; }

        [DataMember(Name = "OriginHistoryRecordsUpdated")]
        public TrimProperty<long> RecordsUpdated { get; set; }

        [DataMember(Name = "OriginHistoryLocationsCreated")]
        public TrimProperty<long> LocationsCreated { get; set; }

        [DataMember(Name = "OriginHistoryLocationsInError")]
        public TrimProperty<long> LocationsInError { get; set; }

        [DataMember(Name = "OriginHistoryDateRun")]
        public TrimDateTime DateRun { get; set; }

        /// <summary>
        /// A BooleanWithReason keyed BulkLoaderIsRunning after the property name.
        /// </summary>
        [DataMember]
        public BooleanWithReason BulkLoaderIsRunning { get; set; }
    }

    /// <summary>
    /// Besides its title, type, container and origin links, Record carries the check-in inputs
    /// FilePath, CheckinAs, DocumentHash and CreateFromCheckinStyle, the two action members marked
    /// MainActionRoute, five BooleanWithReason flags and six child lists.
    /// </summary>
    [DataContract]
    public class Record : TrimMainObject, IReturn<RecordsResponse>
    {
        public Record() : base(BaseObjectTypes.Record) { }

        [DataMember(Name = "RecordNotes")]
        public string Notes { get; set; }

        /// <summary>Close and reopen run with an update, and come back with their log.</summary>
        [DataMember, MainActionRoute]
        public CloseRecord CloseRecord { get; set; }

        [DataMember, MainActionRoute]
        public ReopenRecord ReopenRecord { get; set; }

        [DataMember(Name = "RecordTitle")]
        public TrimStringProperty Title { get; set; }

        /// <summary>
        /// Keyed RecordRecordType: the class prefix Record in front of the property name RecordType
        /// gives the doubled word.
        /// </summary>
        [DataMember(Name = "RecordRecordType")]
        public RecordTypeRef RecordType { get; set; }

        [DataMember(Name = "RecordContainer")]
        public RecordRef Container { get; set; }

        [DataMember(Name = "RecordOriginatedFrom")]
        public OriginRef OriginatedFrom { get; set; }

        /// <summary>
        /// An OriginHistoryRef, a reference to the OriginHistory kind declared above, keyed
        /// RecordOriginatedFromRun.
        /// </summary>
        [DataMember(Name = "RecordOriginatedFromRun")]
        public OriginHistoryRef OriginatedFromRun { get; set; }

        /// <summary>A file to check in: uploaded (under the upload folder) or, for a native client, a local path.</summary>
        [DataMember]
        public string FilePath { get; set; }

        /// <summary>The name the file is checked in as.</summary>
        [DataMember]
        public string CheckinAs { get; set; }

        /// <summary>The hash the checked-in file must have.</summary>
        [DataMember]
        public string DocumentHash { get; set; }

        [DataMember]
        public string ConversationId { get; set; }

        /// <summary>Make the new record through this check-in style, from FilePath.</summary>
        [DataMember]
        public long? CreateFromCheckinStyle { get; set; }

        /// <summary>
        /// makeNewRevision, keepBookedOut and comments have lower-case property names and no Name,
        /// so their keys are exactly those lower-case names; all three are nullable or strings, so
        /// each can be left unset.
        /// </summary>
        [DataMember]
        public bool? makeNewRevision { get; set; }

        [DataMember]
        public bool? keepBookedOut { get; set; }

        [DataMember]
        public string comments { get; set; }

        /// <summary>
        /// A DisposalTypesDictionary, where the Can members after it are single BooleanWithReason
        /// values.
        /// </summary>
        [DataMember]
        public DisposalTypesDictionary CanDispose { get; set; }

        [DataMember]
        public BooleanWithReason CanMakeInactive { get; set; }

        [DataMember]
        public BooleanWithReason CanMakeActive { get; set; }

        [DataMember]
        public BooleanWithReason CanUndispose { get; set; }

        [DataMember]
        public BooleanWithReason RunHashCheck { get; set; }

        [DataMember]
        public BooleanWithReason HasValidHtml { get; set; }

        [DataMember]
        public long[] ContentRemovals { get; set; }

        /// <summary>
        /// Holds a full Request, the class declared later in this file, rather than a Ref type.
        /// </summary>
        [DataMember]
        public Request CurrentRequest { get; set; }

        [DataMember]
        public string ExternalShareURL { get; set; }

        /// <summary>
        /// Unqualified CommandIds, so this uses the ServiceModel enum from this namespace, whereas
        /// RecordType.VisibleTasks uses SDK.CommandIds.
        /// </summary>
        [DataMember]
        public CommandIds[] EnabledActionCommandIds { get; set; }

        /// <summary>
        /// An array of LocationRef keyed Exclusions.
        /// </summary>
        [DataMember]
        public LocationRef[] Exclusions { get; set; }

        [DataMember]
        public string TextPage { get; set; }

        /// <summary>
        /// The six child lists that end the class are keyed by their property names, for example
        /// ChildKeywords.
        /// </summary>
        [DataMember]
        public List<RecordClientMatterParty> ChildClientMatterParties { get; set; }

        [DataMember]
        public List<RecordClientMatterRole> ChildClientMatterRoles { get; set; }

        [DataMember]
        public List<RecordJurisdiction> ChildJurisdictions { get; set; }

        [DataMember]
        public List<RecordKeyword> ChildKeywords { get; set; }

        [DataMember]
        public List<RecordRelationship> ChildRelationships { get; set; }

        [DataMember]
        public List<RecordRendition> ChildRenditions { get; set; }
    }

    [DataContract]
    public class RecordAction : TrimMainObject, IReturn<RecordActionsResponse>
    {
        public RecordAction() : base(BaseObjectTypes.RecordAction) { }
    }

    [DataContract]
    public class RecordType : TrimMainObject, IReturn<RecordTypesResponse>
    {
        public RecordType() : base(BaseObjectTypes.RecordType) { }

        [DataMember(Name = "RecordTypeNotes")]
        public string Notes { get; set; }

        /// <summary>
        /// Keyed RecordTypeNumberPattern.
        /// </summary>
        [DataMember(Name = "RecordTypeNumberPattern")]
        public TrimStringProperty NumberPattern { get; set; }

        [DataMember]
        public TrimAccessControlList DefaultAccessControlList { get; set; }

        /// <summary>
        /// SDK.Events here, not the ServiceModel Events enum of the same name in this namespace.
        /// </summary>
        [DataMember]
        public SDK.Events[] EnabledActiveAuditEvents { get; set; }

        /// <summary>
        /// SDK.CommandIds, whereas Record.EnabledActionCommandIds uses the ServiceModel CommandIds.
        /// </summary>
        [DataMember]
        public SDK.CommandIds[] VisibleTasks { get; set; }
    }

    [DataContract]
    public class Report : TrimMainObject, IReturn<ReportsResponse>
    {
        public Report() : base(BaseObjectTypes.Report) { }
    }

    [DataContract]
    public class ReportBitmap : TrimMainObject, IReturn<ReportBitmapsResponse>
    {
        public ReportBitmap() : base(BaseObjectTypes.ReportBitmap) { }
    }

    /// <summary>
    /// For a recurring request the three range fields work together: FrequencyType Weeks (2 in the
    /// ServiceModel enum) with Frequency 3 sets three weeks between requests, up to EndDate.
    /// </summary>
    [DataContract]
    public class Request : TrimMainObject, IReturn<RequestsResponse>
    {
        public Request() : base(BaseObjectTypes.Request) { }

        [DataMember(Name = "RequestNotes")]
        public string Notes { get; set; }

        /// <summary>The record requested; needed to make a request.</summary>
        [DataMember(Name = "Record")]
        public RecordRef Record { get; set; }

        /// <summary>
        /// RequestType has no Name, so its key is the property name; Priority next to it is keyed
        /// RequestPriority, which is also the name of its enum type.
        /// </summary>
        [DataMember]
        public TrimProperty<RequestTypes> RequestType { get; set; }

        /// <summary>
        /// Unqualified RequestPriority resolves to the ServiceModel enum here, where Normal is 0
        /// and High is 1.
        /// </summary>
        [DataMember(Name = "RequestPriority")]
        public TrimProperty<RequestPriority> Priority { get; set; }

        /// <summary>For a recurring request: the end of its range ...</summary>
        [DataMember(Name = "RequestRangeEndDate")]
        public TrimDateTime EndDate { get; set; }

        /// <summary>... the unit of its frequency ...</summary>
        [DataMember(Name = "RequestFrequencyType")]
        public TrimProperty<FrequencyType> FrequencyType { get; set; }

        /// <summary>... and the number of units between requests.</summary>
        [DataMember(Name = "RequestFrequencyNumber")]
        public TrimProperty<int> Frequency { get; set; }
    }

    [DataContract]
    public class SavedSearch : TrimMainObject, IReturn<SavedSearchesResponse>
    {
        public SavedSearch() : base(BaseObjectTypes.SavedSearch) { }

        [DataMember(Name = "SavedSearchNotes")]
        public string Notes { get; set; }

        /// <summary>The type of object searched for; needed to make one.</summary>
        [DataMember(Name = "SavedSearchObjectType")]
        public TrimProperty<BaseObjectTypes> ObjectType { get; set; }

        /// <summary>Make a grouping of saved searches instead of a search.</summary>
        [DataMember(Name = "SavedSearchIsGrouping")]
        public TrimProperty<bool> IsGrouping { get; set; }

        /// <summary>
        /// A TrimSearchDefinition keyed SearchDefinition, with no SavedSearch prefix.
        /// </summary>
        [DataMember]
        public TrimSearchDefinition SearchDefinition { get; set; }
    }

    [DataContract]
    public class Schedule : TrimMainObject, IReturn<SchedulesResponse>
    {
        public Schedule() : base(BaseObjectTypes.Schedule) { }

        [DataMember(Name = "ScheduleNotes")]
        public string Notes { get; set; }
    }

    [DataContract]
    public class ScheduledTask : TrimMainObject, IReturn<ScheduledTaskListResponse>
    {
        public ScheduledTask() : base(BaseObjectTypes.ScheduledTask) { }

        /// <summary>
        /// Keyed ChildHistorys, spelled as the property is; its elements are ScheduledTaskHistory
        /// objects.
        /// </summary>
        [DataMember]
        public List<ScheduledTaskHistory> ChildHistorys { get; set; }
    }

    [DataContract]
    public class SearchForm : TrimMainObject, IReturn<SearchFormsResponse>
    {
        public SearchForm() : base(BaseObjectTypes.SearchForm) { }

        [DataMember]
        public MultiFieldSearchForm DefinitionForm { get; set; }
    }

    [DataContract]
    public class SecurityCaveat : TrimMainObject, IReturn<SecurityCaveatsResponse>
    {
        public SecurityCaveat() : base(BaseObjectTypes.SecurityCaveat) { }
    }

    [DataContract]
    public class SecurityGuide : TrimMainObject, IReturn<SecurityGuidesResponse>
    {
        public SecurityGuide() : base(BaseObjectTypes.SecurityGuide) { }
    }

    [DataContract]
    public class SecurityLevel : TrimMainObject, IReturn<SecurityLevelsResponse>
    {
        public SecurityLevel() : base(BaseObjectTypes.SecurityLevel) { }
    }

    [DataContract]
    public class SharePointItem : TrimMainObject, IReturn<SharePointItemsResponse>
    {
        public SharePointItem() : base(BaseObjectTypes.SharePointItem) { }
    }

    [DataContract]
    public class Space : TrimMainObject, IReturn<SpacesResponse>
    {
        public Space() : base(BaseObjectTypes.Space) { }
    }

    [DataContract]
    public class StopWord : TrimMainObject, IReturn<StopWordsResponse>
    {
        public StopWord() : base(BaseObjectTypes.StopWord) { }
    }

    [DataContract]
    public class TodoItem : TrimMainObject, IReturn<TodoItemsResponse>
    {
        public TodoItem() : base(BaseObjectTypes.TodoItem) { }
    }

    [DataContract]
    public class UserLabel : TrimMainObject, IReturn<UserLabelsResponse>
    {
        public UserLabel() : base(BaseObjectTypes.UserLabel) { }

        /// <summary>
        /// A LocationRef keyed UserLabelOwner.
        /// </summary>
        [DataMember(Name = "UserLabelOwner")]
        public LocationRef Owner { get; set; }
    }

    [DataContract]
    public class Word : TrimMainObject, IReturn<WordsResponse>
    {
        public Word() : base(BaseObjectTypes.Word) { }
    }

    [DataContract]
    public class Workflow : TrimMainObject, IReturn<WorkflowsResponse>
    {
        public Workflow() : base(BaseObjectTypes.Workflow) { }

        [DataMember(Name = "WorkflowNotes")]
        public string Notes { get; set; }

        /// <summary>The template a new workflow is made from ...</summary>
        [DataMember(Name = "WorkflowTemplate")]
        public WorkflowTemplateRef Template { get; set; }

        /// <summary>... and the record that starts it.</summary>
        [DataMember(Name = "WorkflowInitiator")]
        public RecordRef Initiator { get; set; }

        /// <summary>
        /// Same ChildDocuments key as Activity and WorkflowTemplate, but each class uses its own
        /// element type: WorkflowDocument here, ActivityDocument and WorkflowTemplateDocument
        /// there.
        /// </summary>
        [DataMember]
        public List<WorkflowDocument> ChildDocuments { get; set; }
    }

    [DataContract]
    public class WorkflowTemplate : TrimMainObject, IReturn<WorkflowTemplatesResponse>
    {
        public WorkflowTemplate() : base(BaseObjectTypes.WorkflowTemplate) { }

        [DataMember(Name = "WorkflowTemplateNotes")]
        public string Notes { get; set; }

        [DataMember]
        public List<WorkflowTemplateDocument> ChildDocuments { get; set; }
    }

    [DataContract]
    public class WorkingCopy : TrimMainObject, IReturn<WorkingCopysResponse>
    {
        public WorkingCopy() : base(BaseObjectTypes.WorkingCopy) { }
    }

    /// <summary>
    /// The last member-less class; its IReturn names ZipCodesResponse.
    /// </summary>
    [DataContract]
    public class ZipCode : TrimMainObject, IReturn<ZipCodesResponse>
    {
        public ZipCode() : base(BaseObjectTypes.ZipCode) { }
    }
}
