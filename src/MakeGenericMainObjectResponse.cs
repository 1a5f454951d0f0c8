/*
 * Turns a supported main object into a typed response. The object's runtime TrimType picks the
 * matching type argument for the generic MakeResponse<T> overload. That result goes through
 * ToResponse and is returned as object. The property converter and request filter are passed on
 * unchanged in every case. A TrimType with no case falls to the default branch and throws, so each
 * enum value to be rendered needs its own case here.
 */
using System;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Framework.Services;
using IXVEVO.GARROLOR.ServiceAPI;

namespace IXVEVO.GARROLOR.Service
{
     /// <summary>
     /// The class is static so that MakeResponse can be an extension method on TrimMainObject.
     /// </summary>
     public static class MakeGenericMainObjectResponse
    {
        /// <summary>
        /// This is called as tmo.MakeResponse(converter, filter). The explicit type argument in
        /// each case below binds those calls to the generic overload rather than back to this
        /// non-generic method, so there is no recursion.
        /// </summary>
        public static object MakeResponse(this TrimMainObject tmo, PropertyConverter propertyConverter,
            IMainObjectRequest propertyFilter)
        {
            // The switch exists because a type argument must be fixed at compile time, while
            // TrimType is known only at run time. Each enum value maps to the type of the same
            // name. C# cases do not fall through, so their alphabetical order has no effect on
            // which one runs.
            switch (tmo.TrimType)
            {
                // Every case has the same shape: build the typed response for tmo with the given
                // converter and filter, convert it, and return at once.
                case BaseObjectTypes.ActionDef:
                    // ToResponse is applied to each typed result. Because this method returns
                    // object, callers get no static type and must rely on the runtime type
                    // produced by whichever case ran.
                    return tmo.MakeResponse<ActionDef>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Activity:
                    return tmo.MakeResponse<Activity>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.AgendaItem:
                    return tmo.MakeResponse<AgendaItem>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.AgendaItemType:
                    return tmo.MakeResponse<AgendaItemType>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Alert:
                    return tmo.MakeResponse<Alert>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ArchiveEvent:
                    return tmo.MakeResponse<ArchiveEvent>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.AutoPartRule:
                    return tmo.MakeResponse<AutoPartRule>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Census:
                    return tmo.MakeResponse<Census>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.CheckinPlace:
                    return tmo.MakeResponse<CheckinPlace>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.CheckinStyle:
                    return tmo.MakeResponse<CheckinStyle>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Classification:
                    return tmo.MakeResponse<Classification>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Communication:
                    return tmo.MakeResponse<Communication>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Consignment:
                    return tmo.MakeResponse<Consignment>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ConsignmentApprover:
                    return tmo.MakeResponse<ConsignmentApprover>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ConsignmentIssue:
                    return tmo.MakeResponse<ConsignmentIssue>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ConsignmentRejection:
                    return tmo.MakeResponse<ConsignmentRejection>(propertyConverter, propertyFilter)
                        .ToResponse();
                // Database here is only the type argument named after the enum member. This static
                // class has no database context of its own, and only tmo, the converter and the
                // filter reach the call.
                case BaseObjectTypes.Database:
                    return tmo.MakeResponse<Database>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.DocumentQueue:
                    return tmo.MakeResponse<DocumentQueue>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ElectronicStore:
                    return tmo.MakeResponse<ElectronicStore>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ExternalWorkflow:
                    return tmo.MakeResponse<ExternalWorkflow>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ExternalWorkflowTask:
                    return tmo.MakeResponse<ExternalWorkflowTask>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ExternalWorkflowType:
                    return tmo.MakeResponse<ExternalWorkflowType>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.FieldDefinition:
                    return tmo.MakeResponse<FieldDefinition>(propertyConverter, propertyFilter)
                        .ToResponse();
                // Only TrimType is inspected when choosing the type argument, never the runtime
                // class of tmo.
                case BaseObjectTypes.History:
                    return tmo.MakeResponse<History>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Hold:
                    return tmo.MakeResponse<Hold>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.HtmlLayout:
                    return tmo.MakeResponse<HtmlLayout>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Jurisdiction:
                    return tmo.MakeResponse<Jurisdiction>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Keyword:
                    return tmo.MakeResponse<Keyword>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Location:
                    return tmo.MakeResponse<Location>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.LocationEAddress:
                    return tmo.MakeResponse<LocationEAddress>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.LookupItem:
                    return tmo.MakeResponse<LookupItem>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.LookupSet:
                    return tmo.MakeResponse<LookupSet>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.MailTemplate:
                    return tmo.MakeResponse<MailTemplate>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Meeting:
                    return tmo.MakeResponse<Meeting>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.MeetingType:
                    return tmo.MakeResponse<MeetingType>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.MetadataRule:
                    return tmo.MakeResponse<MetadataRule>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.MinuteItem:
                    return tmo.MakeResponse<MinuteItem>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.MinuteItemType:
                    return tmo.MakeResponse<MinuteItemType>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Notification:
                    return tmo.MakeResponse<Notification>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.OfflineRecord:
                    return tmo.MakeResponse<OfflineRecord>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Origin:
                    return tmo.MakeResponse<Origin>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.OriginHistory:
                    return tmo.MakeResponse<OriginHistory>(propertyConverter, propertyFilter)
                        .ToResponse();
                // RecordAction is the only type that the complete, reassign, cost and uncomplete
                // action services in this document list in SupportedTrimTypes.
                case BaseObjectTypes.Record:
                    return tmo.MakeResponse<Record>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.RecordAction:
                    return tmo.MakeResponse<RecordAction>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.RecordType:
                    return tmo.MakeResponse<RecordType>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Report:
                    return tmo.MakeResponse<Report>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ReportBitmap:
                    return tmo.MakeResponse<ReportBitmap>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Request:
                    return tmo.MakeResponse<Request>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.SavedSearch:
                    return tmo.MakeResponse<SavedSearch>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Schedule:
                    return tmo.MakeResponse<Schedule>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.ScheduledTask:
                    return tmo.MakeResponse<ScheduledTask>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.SearchForm:
                    return tmo.MakeResponse<SearchForm>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.SecurityCaveat:
                    return tmo.MakeResponse<SecurityCaveat>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.SecurityGuide:
                    return tmo.MakeResponse<SecurityGuide>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.SecurityLevel:
                    return tmo.MakeResponse<SecurityLevel>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.SharePointItem:
                    return tmo.MakeResponse<SharePointItem>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Space:
                    return tmo.MakeResponse<Space>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.StopWord:
                    return tmo.MakeResponse<StopWord>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.TodoItem:
                    return tmo.MakeResponse<TodoItem>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.UserLabel:
                    return tmo.MakeResponse<UserLabel>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Word:
                    return tmo.MakeResponse<Word>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.Workflow:
                    return tmo.MakeResponse<Workflow>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.WorkflowTemplate:
                    return tmo.MakeResponse<WorkflowTemplate>(propertyConverter, propertyFilter)
                        .ToResponse();
                case BaseObjectTypes.WorkingCopy:
                    return tmo.MakeResponse<WorkingCopy>(propertyConverter, propertyFilter)
                        .ToResponse();
                // A new case needs only the enum value and a type argument of the same shape. Two
                // cases for one enum value would not compile.
                case BaseObjectTypes.ZipCode:
                    return tmo.MakeResponse<ZipCode>(propertyConverter, propertyFilter)
                        .ToResponse();

                // This is reached for any BaseObjectTypes value not listed above. The message
                // comes from the Strings resources, and no partial response is returned.
                default:
                    throw new ApplicationException(Strings.Error_unable_to_make_response);
            }
        }
    }
}
