/*
 * Declares the data contracts for child objects, each a subclass of TrimChildObject. Each class
 * hands its own BaseObjectTypes value to the base constructor and exposes its data as serializable
 * properties. The DataMember Name, not the C# property name, sets each wire key, and most keys put
 * the class name in front of the property name. RecordRelationship and RecordRendition also have
 * protected constructors that take a type, so RecordRelation and Rendition at the end reuse all
 * their members under a different object type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    [DataContract]
    public class ActivityAuthorization : TrimChildObject
    {
        /// <summary>
        /// The value passed to the base constructor ties the instance to its object type, so a
        /// class copied from a neighbour must have its BaseObjectTypes value changed too.
        /// </summary>
        public ActivityAuthorization() : base(BaseObjectTypes.ActivityAuthorization) { }

        /// <summary>
        /// The wire key is the class name plus the property name,
        /// "ActivityAuthorizationAuthorizedBy", so renaming the C# property leaves the key
        /// unchanged, while changing Name changes what clients send and receive.
        /// </summary>
        [DataMember(Name = "ActivityAuthorizationAuthorizedBy")]
        public LocationRef AuthorizedBy { get; set; }
    }

    [DataContract]
    public class ActivityDocument : TrimChildObject
    {
        public ActivityDocument() : base(BaseObjectTypes.ActivityDocument) { }

        [DataMember(Name = "ActivityDocumentDocumentId")]
        public TrimStringProperty DocumentId { get; set; }
    }

    [DataContract]
    public class ActivityEmailRecipient : TrimChildObject
    {
        /// <summary>
        /// Has no members of its own beyond what TrimChildObject carries, like
        /// AgendaItemTypeAttachment and RecordKeyword.
        /// </summary>
        public ActivityEmailRecipient() : base(BaseObjectTypes.ActivityEmailRecipient) { }
    }

    [DataContract]
    public class ActivityEscalation : TrimChildObject
    {
        public ActivityEscalation() : base(BaseObjectTypes.ActivityEscalation) { }

        [DataMember(Name = "ActivityEscalationEscalateTo")]
        public LocationRef EscalateTo { get; set; }

        [DataMember(Name = "ActivityEscalationWaitingPeriod")]
        public TrimProperty<int> WaitingPeriod { get; set; }
    }

    [DataContract]
    public class ActivityResult : TrimChildObject
    {
        public ActivityResult() : base(BaseObjectTypes.ActivityResult) { }

        [DataMember(Name = "ActivityResultName")]
        public TrimStringProperty Name { get; set; }

        [DataMember(Name = "ActivityResultDescription")]
        public TrimStringProperty Description { get; set; }

        /// <summary>The activity a declining result goes back to.</summary>
        [DataMember(Name = "ActivityResultRollbackToId")]
        public TrimProperty<long> RollbackToId { get; set; }
    }

    [DataContract]
    public class ActivityStartCondition : TrimChildObject
    {
        public ActivityStartCondition() : base(BaseObjectTypes.ActivityStartCondition) { }

        /// <summary>
        /// The predecessor is given by a numeric id, and the result it must reach is given by a
        /// string.
        /// </summary>
        [DataMember(Name = "ActivityStartConditionPredecessorId")]
        public TrimProperty<long> PredecessorId { get; set; }

        [DataMember(Name = "ActivityStartConditionPredecessorResult")]
        public TrimStringProperty PredecessorResult { get; set; }

        [DataMember(Name = "ActivityStartConditionIsMandatory")]
        public TrimProperty<bool> IsMandatory { get; set; }
    }

    [DataContract]
    public class AgendaItemTypeAttachment : TrimChildObject
    {
        public AgendaItemTypeAttachment() : base(BaseObjectTypes.AgendaItemTypeAttachment) { }
    }

    [DataContract]
    public class ArchiveEventOccurrence : TrimChildObject
    {
        public ArchiveEventOccurrence() : base(BaseObjectTypes.ArchiveEventOccurrence) { }

        [DataMember(Name = "ArchiveEventOccurrenceOccurrenceDate")]
        public TrimDateTime OccurrenceDate { get; set; }

        [DataMember(Name = "ArchiveEventOccurrenceNotes")]
        public TrimStringProperty Notes { get; set; }
    }

    [DataContract]
    public class CommunicationDetail : TrimChildObject
    {
        public CommunicationDetail() : base(BaseObjectTypes.CommunicationDetail) { }

        /// <summary>
        /// The key here is "CommunicatorIn", which does not follow the "CommunicationDetail" prefix
        /// the other members of this class use, so clients must send that exact key.
        /// </summary>
        [DataMember(Name = "CommunicatorIn")]
        public LocationRef Location { get; set; }

        [DataMember(Name = "CommunicationDetailAddressType")]
        public TrimProperty<SnapAddressType> AddressType { get; set; }

        [DataMember(Name = "CommunicationDetailDirection")]
        public TrimProperty<CommunicatorType> Direction { get; set; }

        [DataMember(Name = "CommunicationDetailReference")]
        public TrimStringProperty Reference { get; set; }
    }

    [DataContract]
    public class JurisdictionMember : TrimChildObject
    {
        public JurisdictionMember() : base(BaseObjectTypes.JurisdictionMember) { }

        [DataMember(Name = "JurisdictionMemberJurisdiction")]
        public JurisdictionRef Jurisdiction { get; set; }
    }

    [DataContract]
    public class RecordClientMatterParty : TrimChildObject
    {
        public RecordClientMatterParty() : base(BaseObjectTypes.RecordClientMatterParty) { }

        [DataMember(Name = "ClientMatterParty")]
        public LocationRef Party { get; set; }

        /// <summary>
        /// With no Name given, the wire key is the property name itself, "Interest"; the same holds
        /// for PartyType and RoleType.
        /// </summary>
        [DataMember]
        public TrimProperty<SDK.ClientMatterInterestTypes> Interest { get; set; }

        /// <summary>
        /// Unlike Interest, this is a plain nullable enum rather than a TrimProperty, so an unset
        /// value is simply null.
        /// </summary>
        [DataMember]
        public SDK.ClientMatterPartyType? PartyType { get; set; }
    }

    [DataContract]
    public class RecordClientMatterRole : TrimChildObject
    {
        public RecordClientMatterRole() : base(BaseObjectTypes.RecordClientMatterRole) { }

        [DataMember(Name = "ClientMatterRole")]
        public LocationRef RoleLocation { get; set; }

        [DataMember]
        public SDK.ClientMatterRoleType? RoleType { get; set; }
    }

    [DataContract]
    public class RecordJurisdiction : TrimChildObject
    {
        public RecordJurisdiction() : base(BaseObjectTypes.RecordJurisdiction) { }

        [DataMember(Name = "JurisdictionRecord")]
        public JurisdictionRef Jurisdiction { get; set; }
    }

    [DataContract]
    public class RecordKeyword : TrimChildObject
    {
        public RecordKeyword() : base(BaseObjectTypes.RecordKeyword) { }
    }

    [DataContract]
    public class RecordRelationship : TrimChildObject
    {
        public RecordRelationship() : base(BaseObjectTypes.RecordRelationship) { }

        /// <summary>
        /// Lets RecordRelation pass its own object type while inheriting RelatedRecord and
        /// RelationType with their wire keys unchanged.
        /// </summary>
        protected RecordRelationship(BaseObjectTypes trimType) : base(trimType) { }

        [DataMember(Name = "RelationRecord")]
        public RecordRef RelatedRecord { get; set; }

        [DataMember(Name = "RelationType")]
        public TrimProperty<SDK.RecordRelationshipType> RelationType { get; set; }
    }

    [DataContract]
    public class RecordRendition : TrimChildObject
    {
        public RecordRendition() : base(BaseObjectTypes.RecordRendition) { }

        /// <summary>
        /// Lets Rendition pass its own object type while inheriting FromFileName, TypeOfRendition
        /// and Description with their wire keys.
        /// </summary>
        protected RecordRendition(BaseObjectTypes trimType) : base(trimType) { }

        /// <summary>An uploaded file to add as a new rendition.</summary>
        [DataMember]
        public string FromFileName { get; set; }

        [DataMember(Name = "TypeOfRendition")]
        public TrimProperty<RenditionType> TypeOfRendition { get; set; }

        /// <summary>
        /// The key is just "Description", with no type prefix, unlike "ActivityResultDescription"
        /// on ActivityResult.
        /// </summary>
        [DataMember(Name = "Description")]
        public TrimStringProperty Description { get; set; }
    }

    [DataContract]
    public class ScheduledTaskHistory : TrimChildObject
    {
        public ScheduledTaskHistory() : base(BaseObjectTypes.ScheduledTaskHistory) { }

        /// <summary>
        /// A plain string rather than a TrimStringProperty, unlike the other text members in this
        /// file.
        /// </summary>
        [DataMember(Name = "ScheduledTaskHistoryDetails")]
        public string Details { get; set; }
    }

    [DataContract]
    public class WorkflowDocument : TrimChildObject
    {
        public WorkflowDocument() : base(BaseObjectTypes.WorkflowDocument) { }

        /// <summary>
        /// The key "WorkflowDocumentRecord" differs from the key in WorkflowTemplateDocument, even
        /// though both classes hold the same kind of RecordRef.
        /// </summary>
        [DataMember(Name = "WorkflowDocumentRecord")]
        public RecordRef Record { get; set; }
    }

    [DataContract]
    public class WorkflowTemplateDocument : TrimChildObject
    {
        public WorkflowTemplateDocument() : base(BaseObjectTypes.WorkflowTemplateDocument) { }

        [DataMember(Name = "WorkflowTemplateDocumentRecord")]
        public RecordRef Record { get; set; }
    }

    /// <summary>A relationship of a record as its list of relationships (object type RecordRelation) gives it.</summary>
    [DataContract]
    public class RecordRelation : RecordRelationship
    {
        /// <summary>
        /// Calls the protected base constructor, because the public RecordRelationship one would
        /// set the object type to RecordRelationship instead.
        /// </summary>
        public RecordRelation() : base(BaseObjectTypes.RecordRelation) { }
    }

    /// <summary>A rendition of a record as its list of renditions (object type Rendition) gives it.</summary>
    [DataContract]
    public class Rendition : RecordRendition
    {
        /// <summary>
        /// Calls the protected base constructor, because the public RecordRendition one would set
        /// the object type to RecordRendition instead.
        /// </summary>
        public Rendition() : base(BaseObjectTypes.Rendition) { }
    }
}
