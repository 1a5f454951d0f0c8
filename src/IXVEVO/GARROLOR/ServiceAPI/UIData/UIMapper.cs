/*
 * Turns a generic search response into a per-type response and sets up the ServiceStack host that
 * serves these types. The extension method picks a concrete object type, from the first result if
 * there is one and otherwise from the response itself. It then casts the response to the matching
 * generic search response and passes it to the converter for that type. The host registers a
 * defaults factory and a database factory, opens a connection before each request's service runs
 * and disposes it when the request ends. Its Init loads the license before ServiceStack finishes
 * starting.
 */
using IXVEVO.GARROLOR.ServiceModel;

using System.Reflection;

using ServiceStack.Auth;

using IXVEVO.GARROLOR.Service;

namespace IXVEVO.GARROLOR.ServiceAPI.UIData
{
    /// <summary>
    /// Holds the one extension method that sends a search response to the converter for its object
    /// type.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Returns a converted response for the 54 object types listed in the switch and null for
        /// any other type. The response's runtime object must be a
        /// TrimMainObjectSearchResponse&lt;T&gt; whose T matches the chosen type. If it is not, the
        /// "as" cast in that case gives null, and null is what reaches the converter.
        /// </summary>
        public static ITrimMainObjectSearchResponse ToServiceResponse(this ITrimMainObjectSearchResponse response)
        {

            // The response's own type is only the fallback. It decides the branch when the result
            // list is empty, so an empty search still maps to a typed response.
            BaseObjectTypes bt = response.TrimType;
            // When results exist, the first result's type overrides the response's type. For
            // example, a response with TrimType Record whose first result is a Location takes the
            // Location branch. The first result must be a TrimMainObject. Otherwise the cast gives
            // null and reading its TrimType throws. Only the first element is checked, so a list
            // of mixed types is routed by its first item.
            if(response.GetSimpleResults().Count > 0)
            {
                bt = (response.GetSimpleResults()[0] as TrimMainObject).TrimType;
            }

            // Each case has the same form: cast to the generic response for one type, then call
            // the ToResponse overload for that type. Overload resolution happens at compile time,
            // so a new object type needs its own case here and its own converter overload.
            switch (bt)
            {
                case BaseObjectTypes.CheckinStyle:
                
                     // For example, a response holding CheckinStyle results becomes
                     // TrimMainObjectSearchResponse<CheckinStyle> here. The CheckinStyle overload
                     // of ToResponse then produces the returned object.
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<CheckinStyle>);
                case BaseObjectTypes.FieldDefinition:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<FieldDefinition>);
                case BaseObjectTypes.Location:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Location>);
                case BaseObjectTypes.OriginHistory:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<OriginHistory>);
                case BaseObjectTypes.Record:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Record>);
                case BaseObjectTypes.RecordType:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<RecordType>);
                case BaseObjectTypes.Activity:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Activity>);
                case BaseObjectTypes.Census:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Census>);
                case BaseObjectTypes.Classification:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Classification>);
                case BaseObjectTypes.Consignment:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Consignment>);
                case BaseObjectTypes.ConsignmentApprover:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ConsignmentApprover>);
                case BaseObjectTypes.ConsignmentIssue:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ConsignmentIssue>);
                case BaseObjectTypes.ConsignmentRejection:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ConsignmentRejection>);
                case BaseObjectTypes.DocumentQueue:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<DocumentQueue>);
                case BaseObjectTypes.Hold:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Hold>);
                case BaseObjectTypes.Jurisdiction:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Jurisdiction>);
                case BaseObjectTypes.Keyword:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Keyword>);
                case BaseObjectTypes.Origin:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Origin>);
                case BaseObjectTypes.RecordAction:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<RecordAction>);
                case BaseObjectTypes.Report:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Report>);
                case BaseObjectTypes.Request:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Request>);
                case BaseObjectTypes.SavedSearch:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<SavedSearch>);
                case BaseObjectTypes.Schedule:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Schedule>);
                case BaseObjectTypes.SearchForm:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<SearchForm>);
                case BaseObjectTypes.SecurityCaveat:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<SecurityCaveat>);
                case BaseObjectTypes.SecurityGuide:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<SecurityGuide>);
                case BaseObjectTypes.SecurityLevel:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<SecurityLevel>);
                case BaseObjectTypes.SharePointItem:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<SharePointItem>);
                case BaseObjectTypes.Space:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Space>);
                case BaseObjectTypes.UserLabel:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<UserLabel>);
                case BaseObjectTypes.Workflow:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Workflow>);
                case BaseObjectTypes.WorkflowTemplate:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<WorkflowTemplate>);
                case BaseObjectTypes.Database:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Database>);
                case BaseObjectTypes.ActionDef:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ActionDef>);
                case BaseObjectTypes.AgendaItem:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<AgendaItem>);
                case BaseObjectTypes.AgendaItemType:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<AgendaItemType>);
                case BaseObjectTypes.Alert:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Alert>);
                case BaseObjectTypes.AutoPartRule:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<AutoPartRule>);
                case BaseObjectTypes.CheckinPlace:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<CheckinPlace>);
                case BaseObjectTypes.Communication:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Communication>);
                case BaseObjectTypes.ElectronicStore:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ElectronicStore>);
                // History and HtmlLayout follow the same cast-and-convert pattern as the cases
                // around them.
                case BaseObjectTypes.History:
                
                    return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<History>);
                case BaseObjectTypes.HtmlLayout:
                
                    return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<HtmlLayout>);
                case BaseObjectTypes.LookupItem:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<LookupItem>);
                case BaseObjectTypes.LookupSet:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<LookupSet>);
                case BaseObjectTypes.MailTemplate:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<MailTemplate>);
                case BaseObjectTypes.Meeting:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Meeting>);
                case BaseObjectTypes.MeetingType:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<MeetingType>);
                case BaseObjectTypes.MetadataRule:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<MetadataRule>);
                case BaseObjectTypes.MinuteItem:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<MinuteItem>);
                case BaseObjectTypes.MinuteItemType:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<MinuteItemType>);
                case BaseObjectTypes.Notification:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Notification>);
                case BaseObjectTypes.OfflineRecord:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<OfflineRecord>);
                case BaseObjectTypes.ReportBitmap:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ReportBitmap>);
                case BaseObjectTypes.ScheduledTask:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ScheduledTask>);
                case BaseObjectTypes.StopWord:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<StopWord>);
                case BaseObjectTypes.TodoItem:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<TodoItem>);
                case BaseObjectTypes.Word:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<Word>);
                case BaseObjectTypes.WorkingCopy:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<WorkingCopy>);
                case BaseObjectTypes.ZipCode:
                
                     return TrimMainObjectResponseConverters.ToResponse(response as TrimMainObjectSearchResponse<ZipCode>);

                    // A BaseObjectTypes value with no case above ends here. Callers get null
                    // rather than an exception and must check for it before use.
                    default: return null;
            }

        }
    }

    /// <summary>
    /// ServiceStack host that registers this program's factories, gives each request its own
    /// database connection and loads the license during startup.
    /// </summary>
    public class MyAppHost : ServiceStack.AppHostBase
    {

        /// <summary>
        /// The parameterless constructor uses the service name "TRIM Client" and searches only the
        /// assembly that declares this host for services. Services in other assemblies are found
        /// only through the second constructor.
        /// </summary>
        public MyAppHost() : this("TRIM Client", typeof(MyAppHost).Assembly)
        {
        }

        /// <summary>
        /// Hands the name and assemblies to AppHostBase unchanged. Any services must be in the
        /// given assemblies to be found.
        /// </summary>
        public MyAppHost(string serviceName, params Assembly[] assembliesWithServices) : base(serviceName, assembliesWithServices)
        {
        }

        /// <summary>
        /// ServiceStack calls this once during Init, before any request is handled. The
        /// registrations and hooks added here therefore apply to every request.
        /// </summary>
        public override void Configure(Funq.Container container)
        {

            // An already-built instance is registered, so every resolve of the defaults factory
            // returns this same object for the host's whole life.
            container.Register<IXVEVO.GARROLOR.Service.Interfaces.IServiceDefaultsFactory>(new ServiceDefaultsFactory());

            // Each request gets its own connection, stored where MethodServiceBase.Database reads
            // it, and disposed when the request ends. The host gives no authenticated user here, so
            // the pool's anonymous entry is used.
            container.Register<IXVEVO.GARROLOR.Service.Interfaces.ITrimDatabaseFactory>(new TrimDatabaseFactory());
            // The factory is resolved again on every request and its Connect result is stored
            // under "__trimDatabase". The request's GMT parameter and remote IP go to Connect.
            // This filter runs before the service, so the connection is ready when the service
            // reads it. The key must match the one read at end of request and by the code that
            // fetches the connection. If they differ, the service cannot find its connection, or
            // the connection is never disposed.
            GlobalRequestFilters.Add((req, res, dto) => ServiceStack.RequestContext.Instance.Items["__trimDatabase"] =
                container.Resolve<IXVEVO.GARROLOR.Service.Interfaces.ITrimDatabaseFactory>().Connect(null, req.GmtParameter(), req.RemoteIp));
            // Looks under the same key when the request ends. If the stored value is null or does
            // not implement IDisposable, the "as" cast gives null and the "?." skips Dispose, so a
            // request without a connection ends without error.
            OnEndRequestCallbacks.Add(req => (ServiceStack.RequestContext.Instance.Items["__trimDatabase"] as System.IDisposable)?.Dispose());
        }

        /// <summary>
        /// LoadLicense runs before base.Init, which calls Configure and prepares the services. The
        /// license is therefore loaded before any request filter can open a connection. If
        /// LoadLicense throws, base.Init is never reached and the host does not start.
        /// </summary>
        public override ServiceStack.ServiceStackHost Init()
        {
            TrimUtils.LoadLicense();
            // Returns the host from base.Init so callers can chain further setup on the started
            // instance.
            return base.Init();
        }

    }

}
