using System.Runtime.Serialization;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The ActionDef objects a search or an update gives.</summary>
    [DataContract]
    public class ActionDefsResponse : TrimMainObjectSearchResponse<ActionDef> { }

    /// <summary>The Activity objects a search or an update gives.</summary>
    [DataContract]
    public class ActivitiesResponse : TrimMainObjectSearchResponse<Activity> { }

    /// <summary>The AgendaItem objects a search or an update gives.</summary>
    [DataContract]
    public class AgendaItemsResponse : TrimMainObjectSearchResponse<AgendaItem> { }

    /// <summary>The AgendaItemType objects a search or an update gives.</summary>
    [DataContract]
    public class AgendaItemTypesResponse : TrimMainObjectSearchResponse<AgendaItemType> { }

    /// <summary>The Alert objects a search or an update gives.</summary>
    [DataContract]
    public class AlertsResponse : TrimMainObjectSearchResponse<Alert> { }

    /// <summary>The ArchiveEvent objects a search or an update gives.</summary>
    [DataContract]
    public class ArchiveEventsResponse : TrimMainObjectSearchResponse<ArchiveEvent> { }

    /// <summary>The AutoPartRule objects a search or an update gives.</summary>
    [DataContract]
    public class AutoPartRulesResponse : TrimMainObjectSearchResponse<AutoPartRule> { }

    /// <summary>The Census objects a search or an update gives.</summary>
    [DataContract]
    public class CensusCollectionResponse : TrimMainObjectSearchResponse<Census> { }

    /// <summary>The CheckinPlace objects a search or an update gives.</summary>
    [DataContract]
    public class CheckinPlacesResponse : TrimMainObjectSearchResponse<CheckinPlace> { }

    /// <summary>The CheckinStyle objects a search or an update gives.</summary>
    [DataContract]
    public class CheckinStylesResponse : TrimMainObjectSearchResponse<CheckinStyle> { }

    /// <summary>The Classification objects a search or an update gives.</summary>
    [DataContract]
    public class ClassificationsResponse : TrimMainObjectSearchResponse<Classification> { }

    /// <summary>The Communication objects a search or an update gives.</summary>
    [DataContract]
    public class CommunicationsResponse : TrimMainObjectSearchResponse<Communication> { }

    /// <summary>The Consignment objects a search or an update gives.</summary>
    [DataContract]
    public class ConsignmentsResponse : TrimMainObjectSearchResponse<Consignment> { }

    /// <summary>The ConsignmentApprover objects a search or an update gives.</summary>
    [DataContract]
    public class ConsignmentApproversResponse : TrimMainObjectSearchResponse<ConsignmentApprover> { }

    /// <summary>The ConsignmentIssue objects a search or an update gives.</summary>
    [DataContract]
    public class ConsignmentIssuesResponse : TrimMainObjectSearchResponse<ConsignmentIssue> { }

    /// <summary>The ConsignmentRejection objects a search or an update gives.</summary>
    [DataContract]
    public class ConsignmentRejectionsResponse : TrimMainObjectSearchResponse<ConsignmentRejection> { }

    /// <summary>The Database objects a search or an update gives.</summary>
    [DataContract]
    public class DatabasesResponse : TrimMainObjectSearchResponse<Database> { }

    /// <summary>The DocumentQueue objects a search or an update gives.</summary>
    [DataContract]
    public class DocumentQueuesResponse : TrimMainObjectSearchResponse<DocumentQueue> { }

    /// <summary>The ElectronicStore objects a search or an update gives.</summary>
    [DataContract]
    public class ElectronicStoresResponse : TrimMainObjectSearchResponse<ElectronicStore> { }

    /// <summary>The ExternalWorkflow objects a search or an update gives.</summary>
    [DataContract]
    public class ExternalWorkflowsResponse : TrimMainObjectSearchResponse<ExternalWorkflow> { }

    /// <summary>The ExternalWorkflowTask objects a search or an update gives.</summary>
    [DataContract]
    public class ExternalWorkflowTasksResponse : TrimMainObjectSearchResponse<ExternalWorkflowTask> { }

    /// <summary>The ExternalWorkflowType objects a search or an update gives.</summary>
    [DataContract]
    public class ExternalWorkflowTypesResponse : TrimMainObjectSearchResponse<ExternalWorkflowType> { }

    /// <summary>The FieldDefinition objects a search or an update gives.</summary>
    [DataContract]
    public class FieldDefinitionsResponse : TrimMainObjectSearchResponse<FieldDefinition> { }

    /// <summary>The History objects a search or an update gives.</summary>
    [DataContract]
    public class HistoryCollectionResponse : TrimMainObjectSearchResponse<History> { }

    /// <summary>The Hold objects a search or an update gives.</summary>
    [DataContract]
    public class HoldsResponse : TrimMainObjectSearchResponse<Hold> { }

    /// <summary>The HtmlLayout objects a search or an update gives.</summary>
    [DataContract]
    public class HtmlLayoutsResponse : TrimMainObjectSearchResponse<HtmlLayout> { }

    /// <summary>The Jurisdiction objects a search or an update gives.</summary>
    [DataContract]
    public class JurisdictionsResponse : TrimMainObjectSearchResponse<Jurisdiction> { }

    /// <summary>The Keyword objects a search or an update gives.</summary>
    [DataContract]
    public class KeywordsResponse : TrimMainObjectSearchResponse<Keyword> { }

    /// <summary>The Location objects a search or an update gives.</summary>
    [DataContract]
    public class LocationsResponse : TrimMainObjectSearchResponse<Location> { }

    /// <summary>The LocationEAddress objects a search or an update gives.</summary>
    [DataContract]
    public class LocationEAddressesResponse : TrimMainObjectSearchResponse<LocationEAddress> { }

    /// <summary>The LookupItem objects a search or an update gives.</summary>
    [DataContract]
    public class LookupItemsResponse : TrimMainObjectSearchResponse<LookupItem> { }

    /// <summary>The LookupSet objects a search or an update gives.</summary>
    [DataContract]
    public class LookupSetsResponse : TrimMainObjectSearchResponse<LookupSet> { }

    /// <summary>The MailTemplate objects a search or an update gives.</summary>
    [DataContract]
    public class MailTemplatesResponse : TrimMainObjectSearchResponse<MailTemplate> { }

    /// <summary>The Meeting objects a search or an update gives.</summary>
    [DataContract]
    public class MeetingsResponse : TrimMainObjectSearchResponse<Meeting> { }

    /// <summary>The MeetingType objects a search or an update gives.</summary>
    [DataContract]
    public class MeetingTypesResponse : TrimMainObjectSearchResponse<MeetingType> { }

    /// <summary>The MetadataRule objects a search or an update gives.</summary>
    [DataContract]
    public class MetadataRulesResponse : TrimMainObjectSearchResponse<MetadataRule> { }

    /// <summary>The MinuteItem objects a search or an update gives.</summary>
    [DataContract]
    public class MinuteItemsResponse : TrimMainObjectSearchResponse<MinuteItem> { }

    /// <summary>The MinuteItemType objects a search or an update gives.</summary>
    [DataContract]
    public class MinuteItemTypesResponse : TrimMainObjectSearchResponse<MinuteItemType> { }

    /// <summary>The Notification objects a search or an update gives.</summary>
    [DataContract]
    public class NotificationsResponse : TrimMainObjectSearchResponse<Notification> { }

    /// <summary>The OfflineRecord objects a search or an update gives.</summary>
    [DataContract]
    public class OfflineRecordsResponse : TrimMainObjectSearchResponse<OfflineRecord> { }

    /// <summary>The Origin objects a search or an update gives.</summary>
    [DataContract]
    public class OriginsResponse : TrimMainObjectSearchResponse<Origin> { }

    /// <summary>The OriginHistory objects a search or an update gives.</summary>
    [DataContract]
    public class OriginHistorysResponse : TrimMainObjectSearchResponse<OriginHistory> { }

    /// <summary>The Record objects a search or an update gives.</summary>
    [DataContract]
    public class RecordsResponse : TrimMainObjectSearchResponse<Record> { }

    /// <summary>The RecordAction objects a search or an update gives.</summary>
    [DataContract]
    public class RecordActionsResponse : TrimMainObjectSearchResponse<RecordAction> { }

    /// <summary>The RecordType objects a search or an update gives.</summary>
    [DataContract]
    public class RecordTypesResponse : TrimMainObjectSearchResponse<RecordType> { }

    /// <summary>The Report objects a search or an update gives.</summary>
    [DataContract]
    public class ReportsResponse : TrimMainObjectSearchResponse<Report> { }

    /// <summary>The ReportBitmap objects a search or an update gives.</summary>
    [DataContract]
    public class ReportBitmapsResponse : TrimMainObjectSearchResponse<ReportBitmap> { }

    /// <summary>The Request objects a search or an update gives.</summary>
    [DataContract]
    public class RequestsResponse : TrimMainObjectSearchResponse<Request> { }

    /// <summary>The SavedSearch objects a search or an update gives.</summary>
    [DataContract]
    public class SavedSearchesResponse : TrimMainObjectSearchResponse<SavedSearch> { }

    /// <summary>The Schedule objects a search or an update gives.</summary>
    [DataContract]
    public class SchedulesResponse : TrimMainObjectSearchResponse<Schedule> { }

    /// <summary>The ScheduledTask objects a search or an update gives.</summary>
    [DataContract]
    public class ScheduledTaskListResponse : TrimMainObjectSearchResponse<ScheduledTask> { }

    /// <summary>The SearchForm objects a search or an update gives.</summary>
    [DataContract]
    public class SearchFormsResponse : TrimMainObjectSearchResponse<SearchForm> { }

    /// <summary>The SecurityCaveat objects a search or an update gives.</summary>
    [DataContract]
    public class SecurityCaveatsResponse : TrimMainObjectSearchResponse<SecurityCaveat> { }

    /// <summary>The SecurityGuide objects a search or an update gives.</summary>
    [DataContract]
    public class SecurityGuidesResponse : TrimMainObjectSearchResponse<SecurityGuide> { }

    /// <summary>The SecurityLevel objects a search or an update gives.</summary>
    [DataContract]
    public class SecurityLevelsResponse : TrimMainObjectSearchResponse<SecurityLevel> { }

    /// <summary>The SharePointItem objects a search or an update gives.</summary>
    [DataContract]
    public class SharePointItemsResponse : TrimMainObjectSearchResponse<SharePointItem> { }

    /// <summary>The Space objects a search or an update gives.</summary>
    [DataContract]
    public class SpacesResponse : TrimMainObjectSearchResponse<Space> { }

    /// <summary>The StopWord objects a search or an update gives.</summary>
    [DataContract]
    public class StopWordsResponse : TrimMainObjectSearchResponse<StopWord> { }

    /// <summary>The TodoItem objects a search or an update gives.</summary>
    [DataContract]
    public class TodoItemsResponse : TrimMainObjectSearchResponse<TodoItem> { }

    /// <summary>The UserLabel objects a search or an update gives.</summary>
    [DataContract]
    public class UserLabelsResponse : TrimMainObjectSearchResponse<UserLabel> { }

    /// <summary>The Word objects a search or an update gives.</summary>
    [DataContract]
    public class WordsResponse : TrimMainObjectSearchResponse<Word> { }

    /// <summary>The Workflow objects a search or an update gives.</summary>
    [DataContract]
    public class WorkflowsResponse : TrimMainObjectSearchResponse<Workflow> { }

    /// <summary>The WorkflowTemplate objects a search or an update gives.</summary>
    [DataContract]
    public class WorkflowTemplatesResponse : TrimMainObjectSearchResponse<WorkflowTemplate> { }

    /// <summary>The WorkingCopy objects a search or an update gives.</summary>
    [DataContract]
    public class WorkingCopysResponse : TrimMainObjectSearchResponse<WorkingCopy> { }

    /// <summary>The ZipCode objects a search or an update gives.</summary>
    [DataContract]
    public class ZipCodesResponse : TrimMainObjectSearchResponse<ZipCode> { }
}
