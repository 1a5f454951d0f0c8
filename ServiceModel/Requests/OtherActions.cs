/*
 * Declares the POST action requests for census, classification, field definition, hold, keyword,
 * origin, record action, record type, request, schedule and SharePoint item objects. The base
 * constructor takes TrimType from each route's first segment, so "/Hold/{Id}/AddRecordsToHold"
 * gives Hold, and {Id} names the object. The other properties come from the body. The field
 * definition and record type pairs share their parameters through BaseIsUsedFor and BaseUsesField,
 * so each set action and its remove action post the same shape.
 */
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    [Route("/Census/{Id}/Complete", "POST")]
    [MainActionRoute]
    public class Complete : BaseMainObjectMethod, IReturn<CensusCollectionResponse>
    {
        public TrimDateTime CompletionDate { get; set; }
    }

    [Route("/Classification/{Id}/MoveClassification", "POST")]
    [MainActionRoute]
    public class MoveClassification : BaseMainObjectMethod, IReturn<ClassificationsResponse>
    {
        /// <summary>
        /// newParent is a reference, and updateAssociatedRecordNumbers is a separate switch that
        /// stays false unless it is posted.
        /// </summary>
        public ClassificationRef newParent { get; set; }

        public bool updateAssociatedRecordNumbers { get; set; }
    }

    /// <summary>
    /// Posts the same three fields as SetIsUsedFor, inherited from BaseIsUsedFor, so one payload
    /// shape serves both to add and to remove.
    /// </summary>
    [Route("/FieldDefinition/{Id}/RemoveIsUsedFor", "POST")]
    [MainActionRoute]
    public class RemoveIsUsedFor : BaseIsUsedFor, IReturn<FieldDefinitionsResponse>
    {
    }

    [Route("/FieldDefinition/{Id}/SetIsUsedFor", "POST")]
    [MainActionRoute]
    public class SetIsUsedFor : BaseIsUsedFor, IReturn<FieldDefinitionsResponse>
    {
    }

    [Route("/FieldDefinition/{Id}/SetValidLocationType", "POST")]
    [MainActionRoute]
    public class SetValidLocationType : BaseMainObjectMethod, IReturn<FieldDefinitionsResponse>
    {
        /// <summary>
        /// One location type changes per post, and includeThisType defaults to false when it is not
        /// posted.
        /// </summary>
        public SDK.LocationType locType { get; set; }

        public bool includeThisType { get; set; }
    }

    [Route("/Hold/{Id}/AddRecordsToHold", "POST")]
    [MainActionRoute]
    public class AddRecordsToHold : BaseMainObjectMethod, IReturn<HoldsResponse>
    {
        /// <summary>A search string that selects the records.</summary>
        public string RecordSelectionString { get; set; }

        /// <summary>
        /// The two audit flags repeat on all three hold actions and default to false, so no audit
        /// entries are asked for unless they are posted.
        /// </summary>
        public bool AddOnlineAuditEntryForEachRecord { get; set; }

        public bool AddOfflineAuditEntryForEachRecord { get; set; }
    }

    /// <summary>
    /// Unlike the two selective hold actions, this takes no RecordSelectionString.
    /// </summary>
    [Route("/Hold/{Id}/RemoveAllRecordsFromHold", "POST")]
    [MainActionRoute]
    public class RemoveAllRecordsFromHold : BaseMainObjectMethod, IReturn<HoldsResponse>
    {
        public bool AddOnlineAuditEntryForEachRecord { get; set; }

        public bool AddOfflineAuditEntryForEachRecord { get; set; }
    }

    [Route("/Hold/{Id}/RemoveRecordsFromHold", "POST")]
    [MainActionRoute]
    public class RemoveRecordsFromHold : BaseMainObjectMethod, IReturn<HoldsResponse>
    {
        /// <summary>A search string that selects the records.</summary>
        public string RecordSelectionString { get; set; }

        public bool AddOnlineAuditEntryForEachRecord { get; set; }

        public bool AddOfflineAuditEntryForEachRecord { get; set; }
    }

    [Route("/Keyword/{Id}/AddKeywordRelationship", "POST")]
    [MainActionRoute]
    public class AddKeywordRelationship : BaseMainObjectMethod, IReturn<KeywordsResponse>
    {
        public KeywordRef relatedKeyword { get; set; }

        public SDK.KeywordRelationshipType relationshipType { get; set; }
    }

    [Route("/Keyword/{Id}/RemoveKeywordRelationship", "POST")]
    [MainActionRoute]
    public class RemoveKeywordRelationship : BaseMainObjectMethod, IReturn<KeywordsResponse>
    {
        public KeywordRef relatedKeyword { get; set; }
    }

    /// <summary>
    /// BatchIdentifier names the origin run, while {Id} names the origin. The two totals are counts
    /// the client posts, and they default to 0.
    /// </summary>
    [Route("/Origin/{Id}/EndBatch", "POST")]
    [MainActionRoute]
    public class EndBatch : BaseMainObjectMethod, IReturn<OriginsResponse>
    {
        /// <summary>The run of the origin to end.</summary>
        public OriginHistoryRef BatchIdentifier { get; set; }

        public int TotalRecordsCreated { get; set; }

        public int TotalRecordsInError { get; set; }
    }

    [Route("/RecordAction/{Id}/CompleteRecordAction", "POST")]
    [MainActionRoute]
    public class CompleteRecordAction : BaseMainObjectMethod, IReturn<RecordActionsResponse>
    {
        public TrimDateTime CompletionDate { get; set; }

        public bool CompletePrevious { get; set; }
    }

    [Route("/RecordAction/{Id}/ReassignRecordAction", "POST")]
    [MainActionRoute]
    public class ReassignRecordAction : BaseMainObjectMethod, IReturn<RecordActionsResponse>
    {
        public LocationRef NewAssignee { get; set; }
    }

    [Route("/RecordAction/{Id}/SetRecordActionCost", "POST")]
    [MainActionRoute]
    public class SetRecordActionCost : BaseMainObjectMethod, IReturn<RecordActionsResponse>
    {
        /// <summary>
        /// newCost is a decimal, so a posted cost keeps its decimal places without binary
        /// floating-point rounding.
        /// </summary>
        public decimal newCost { get; set; }
    }

    [Route("/RecordAction/{Id}/UncompleteRecordAction", "POST")]
    [MainActionRoute]
    public class UncompleteRecordAction : BaseMainObjectMethod, IReturn<RecordActionsResponse>
    {
    }

    [Route("/RecordType/{Id}/EnableAllActiveAuditEvents", "POST")]
    [MainActionRoute]
    public class EnableAllActiveAuditEvents : BaseMainObjectMethod, IReturn<RecordTypesResponse>
    {
    }

    [Route("/RecordType/{Id}/EnableOneActiveAuditEvent", "POST")]
    [MainActionRoute]
    public class EnableOneActiveAuditEvent : BaseMainObjectMethod, IReturn<RecordTypesResponse>
    {
        /// <summary>
        /// Sets one event type per post, with isEnabled choosing on or off.
        /// EnableAllActiveAuditEvents takes no parameters.
        /// </summary>
        public SDK.Events activeAuditEventType { get; set; }

        public bool isEnabled { get; set; }
    }

    /// <summary>
    /// Both post the UserField reference from BaseUsesField, and only the route differs.
    /// </summary>
    [Route("/RecordType/{Id}/RemoveUsesField", "POST")]
    [MainActionRoute]
    public class RemoveUsesField : BaseUsesField, IReturn<RecordTypesResponse>
    {
    }

    [Route("/RecordType/{Id}/SetUsesField", "POST")]
    [MainActionRoute]
    public class SetUsesField : BaseUsesField, IReturn<RecordTypesResponse>
    {
    }

    [Route("/Request/{Id}/CompleteRequest", "POST")]
    [MainActionRoute]
    public class CompleteRequest : BaseMainObjectMethod, IReturn<RequestsResponse>
    {
    }

    [Route("/Schedule/{Id}/ReplaceReferences", "POST")]
    [MainActionRoute]
    public class ReplaceReferences : BaseMainObjectMethod, IReturn<SchedulesResponse>
    {
        /// <summary>
        /// replacement is a reference to another schedule, and the two flags default to false when
        /// they are left out of the body.
        /// </summary>
        public ScheduleRef replacement { get; set; }

        public bool makeScheduleInactive { get; set; }

        public bool replaceOnAlreadyArchivedRecords { get; set; }
    }

    /// <summary>
    /// Takes no parameters: the item named by {Id} is all the action carries, and it answers with
    /// SharePointItemsResponse.
    /// </summary>
    [Route("/SharePointItem/{Id}/ResetSynchronizationFlag", "POST")]
    [MainActionRoute]
    public class ResetSynchronizationFlag : BaseMainObjectMethod, IReturn<SharePointItemsResponse>
    {
    }
}
