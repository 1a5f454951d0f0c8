/*
 * Converts a generic search result holding one kind of entity into the response class made for
 * that entity, through a family of extension-method overloads all named ToResponse. Each overload
 * takes a TrimMainObjectSearchResponse closed over one entity type. It builds a new instance of
 * the matching response class with a parameterless constructor and copies the same eleven
 * properties across unchanged. No state is shared: the class is static, holds no fields, and each
 * call reads only its argument. The compiler picks the overload from the static generic type
 * argument of the value it is called on, so callers never name a target type.
 */
namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// As a static class in the IXVEVO.GARROLOR.Service namespace, its extension methods are
    /// visible only to code in that namespace or with a using directive for it. Every overload has
    /// the same name and one parameter, differing only in the generic argument. C# allows this
    /// because each constructed generic type is a distinct parameter type. Entities are listed
    /// alphabetically except Database at the end, and the order has no effect on which overload is
    /// chosen.
    /// </summary>
    public static class TrimMainObjectResponseConverters
    {
        /// <summary>
        /// ActionDef results become an ActionDefsResponse. The constructor runs before any property
        /// is read, so calling this on a null resp throws NullReferenceException when the first
        /// assignment reads resp.TotalResults. The half-built ActionDefsResponse is then simply
        /// discarded.
        /// </summary>
        public static ServiceModel.ActionDefsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ActionDef> resp)
        { return new ServiceModel.ActionDefsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Activity results become an ActivitiesResponse. The object initializer runs the
        /// parameterless constructor first and then assigns the eleven properties in the order
        /// written, so any value the constructor gives those properties is overwritten.
        /// </summary>
        public static ServiceModel.ActivitiesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Activity> resp)
        { return new ServiceModel.ActivitiesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// AgendaItem results become an AgendaItemsResponse. Count is not recomputed from Results,
        /// and whatever the search set is copied. If Results held 20 items but Count said 25, the
        /// response would say 25 as well.
        /// </summary>
        public static ServiceModel.AgendaItemsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.AgendaItem> resp)
        { return new ServiceModel.AgendaItemsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// AgendaItemType results become an AgendaItemTypesResponse. Paging values pass through
        /// untouched: a search with TotalResults 250, Count 50 and HasMoreItems true yields a
        /// response carrying exactly 250, 50 and true.
        /// </summary>
        public static ServiceModel.AgendaItemTypesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.AgendaItemType> resp)
        { return new ServiceModel.AgendaItemTypesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Alert results become an AlertsResponse. ResponseStatus is copied without being
        /// inspected, so whatever status the search recorded, a response object is still produced,
        /// and the caller must read ResponseStatus itself.
        /// </summary>
        public static ServiceModel.AlertsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Alert> resp)
        { return new ServiceModel.AlertsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ArchiveEvent results become an ArchiveEventsResponse. Properties of the target other
        /// than the eleven assigned here keep whatever the ArchiveEventsResponse constructor sets,
        /// since nothing in this method touches them.
        /// </summary>
        public static ServiceModel.ArchiveEventsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ArchiveEvent> resp)
        { return new ServiceModel.ArchiveEventsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// AutoPartRule results become an AutoPartRulesResponse. A property added to the search
        /// response reaches clients only if an assignment for it is added to this overload and to
        /// each of the others.
        /// </summary>
        public static ServiceModel.AutoPartRulesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.AutoPartRule> resp)
        { return new ServiceModel.AutoPartRulesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Census results become a CensusCollectionResponse rather than a plural of the entity
        /// name. Target names cannot be derived mechanically from entity names when adding an
        /// overload or searching for one.
        /// </summary>
        public static ServiceModel.CensusCollectionResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Census> resp)
        { return new ServiceModel.CensusCollectionResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// CheckinPlace results become a CheckinPlacesResponse. The return type is the concrete
        /// response class, so a caller gets a CheckinPlacesResponse directly without a cast.
        /// </summary>
        public static ServiceModel.CheckinPlacesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.CheckinPlace> resp)
        { return new ServiceModel.CheckinPlacesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// CheckinStyle results become a CheckinStylesResponse. Calling resp.ToResponse() and
        /// calling TrimMainObjectResponseConverters.ToResponse(resp) pick the same overload, since
        /// both resolve from the CheckinStyle type argument.
        /// </summary>
        public static ServiceModel.CheckinStylesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.CheckinStyle> resp)
        { return new ServiceModel.CheckinStylesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Classification results become a ClassificationsResponse. The method only reads from resp
        /// and assigns to a fresh object, never writing back to resp, so the search response can
        /// still be used after conversion.
        /// </summary>
        public static ServiceModel.ClassificationsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Classification> resp)
        { return new ServiceModel.ClassificationsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Communication results become a CommunicationsResponse. Nothing is caught here, so an
        /// exception thrown by a getter on resp or a setter on the target propagates straight to
        /// the caller.
        /// </summary>
        public static ServiceModel.CommunicationsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Communication> resp)
        { return new ServiceModel.CommunicationsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Consignment results become a ConsignmentsResponse. Overload choice depends on the
        /// compile-time type argument, so a value typed as
        /// TrimMainObjectSearchResponse&lt;Consignment&gt; reaches this method and no other here.
        /// </summary>
        public static ServiceModel.ConsignmentsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Consignment> resp)
        { return new ServiceModel.ConsignmentsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ConsignmentApprover results become a ConsignmentApproversResponse. UpdateErrorResults is
        /// carried over whole alongside Results, and the method neither merges nor filters one
        /// against the other.
        /// </summary>
        public static ServiceModel.ConsignmentApproversResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ConsignmentApprover> resp)
        { return new ServiceModel.ConsignmentApproversResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ConsignmentIssue results become a ConsignmentIssuesResponse. Dropping one of the eleven
        /// assignments here alone would make this entity's responses differ from every other
        /// entity's.
        /// </summary>
        public static ServiceModel.ConsignmentIssuesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ConsignmentIssue> resp)
        { return new ServiceModel.ConsignmentIssuesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ConsignmentRejection results become a ConsignmentRejectionsResponse. SearchTitle and
        /// HitHighlightString are assigned as they are, and the method itself does no trimming,
        /// formatting or defaulting of these strings.
        /// </summary>
        public static ServiceModel.ConsignmentRejectionsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ConsignmentRejection> resp)
        { return new ServiceModel.ConsignmentRejectionsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// DocumentQueue results become a DocumentQueuesResponse. PropertiesAndFields is assigned
        /// as one value, so this response exposes whatever property and field selection the search
        /// returned.
        /// </summary>
        public static ServiceModel.DocumentQueuesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.DocumentQueue> resp)
        { return new ServiceModel.DocumentQueuesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ElectronicStore results become an ElectronicStoresResponse. CountStringEx and
        /// MinimumCount are passed through, with no check of how they relate to Count or
        /// TotalResults.
        /// </summary>
        public static ServiceModel.ElectronicStoresResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ElectronicStore> resp)
        { return new ServiceModel.ElectronicStoresResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ExternalWorkflow results become an ExternalWorkflowsResponse. The class has no fields
        /// and no shared state, so concurrent calls on different search responses cannot interfere
        /// through this code.
        /// </summary>
        public static ServiceModel.ExternalWorkflowsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ExternalWorkflow> resp)
        { return new ServiceModel.ExternalWorkflowsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ExternalWorkflowTask results become an ExternalWorkflowTasksResponse. Each call builds a
        /// new instance, so two conversions of the same search response return two distinct
        /// response objects.
        /// </summary>
        public static ServiceModel.ExternalWorkflowTasksResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ExternalWorkflowTask> resp)
        { return new ServiceModel.ExternalWorkflowTasksResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ExternalWorkflowType results become an ExternalWorkflowTypesResponse. An empty search
        /// with Count 0 and HasMoreItems false converts like any other, and the zero and false are
        /// copied as they stand.
        /// </summary>
        public static ServiceModel.ExternalWorkflowTypesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ExternalWorkflowType> resp)
        { return new ServiceModel.ExternalWorkflowTypesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// FieldDefinition results become a FieldDefinitionsResponse. Results is taken from
        /// resp.Results in a single assignment, and its items are not enumerated, converted or
        /// reordered on the way.
        /// </summary>
        public static ServiceModel.FieldDefinitionsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.FieldDefinition> resp)
        { return new ServiceModel.FieldDefinitionsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// History results become a HistoryCollectionResponse. Like Census, this target uses a
        /// Collection suffix instead of a plural form, and the name must be used as spelled.
        /// </summary>
        public static ServiceModel.HistoryCollectionResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.History> resp)
        { return new ServiceModel.HistoryCollectionResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Hold results become a HoldsResponse. HasMoreItems is copied, not derived from Count and
        /// TotalResults, so a caller paging through holds relies on the value the search itself
        /// reported.
        /// </summary>
        public static ServiceModel.HoldsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Hold> resp)
        { return new ServiceModel.HoldsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// HtmlLayout results become an HtmlLayoutsResponse. The assignments sit in an object
        /// initializer, so the response is returned only after all eleven have run, and a failure
        /// midway leaves no partly filled object in the caller's hands.
        /// </summary>
        public static ServiceModel.HtmlLayoutsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.HtmlLayout> resp)
        { return new ServiceModel.HtmlLayoutsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Jurisdiction results become a JurisdictionsResponse. TotalResults is copied however it
        /// compares with Count, and no check keeps one at or below the other.
        /// </summary>
        public static ServiceModel.JurisdictionsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Jurisdiction> resp)
        { return new ServiceModel.JurisdictionsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Keyword results become a KeywordsResponse. MinimumCount is copied as it stands, with no
        /// floor or ceiling and no comparison with the number of items in Results.
        /// </summary>
        public static ServiceModel.KeywordsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Keyword> resp)
        { return new ServiceModel.KeywordsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Location results become a LocationsResponse. The LocationEAddress overload is told apart
        /// from this one only by its type argument, so a location search and an e-address search
        /// never share a target type.
        /// </summary>
        public static ServiceModel.LocationsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Location> resp)
        { return new ServiceModel.LocationsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// LocationEAddress results become a LocationEAddressesResponse, with the same eleven
        /// properties as every overload.
        /// </summary>
        public static ServiceModel.LocationEAddressesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.LocationEAddress> resp)
        { return new ServiceModel.LocationEAddressesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// LookupItem results become a LookupItemsResponse. The ServiceModel-qualified names in
        /// both the parameter and the return type must be updated together if the entity or
        /// response class is renamed.
        /// </summary>
        public static ServiceModel.LookupItemsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.LookupItem> resp)
        { return new ServiceModel.LookupItemsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// LookupSet results become a LookupSetsResponse. A search response typed with LookupItem
        /// reaches the previous overload, not this one, even though the names are close.
        /// </summary>
        public static ServiceModel.LookupSetsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.LookupSet> resp)
        { return new ServiceModel.LookupSetsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// MailTemplate results become a MailTemplatesResponse. ResponseStatus and Results are
        /// copied independently, so the response carries both exactly as the search left them.
        /// </summary>
        public static ServiceModel.MailTemplatesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.MailTemplate> resp)
        { return new ServiceModel.MailTemplatesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Meeting results become a MeetingsResponse. For example, a search with TotalResults 3,
        /// Count 3 and HasMoreItems false gives a MeetingsResponse whose three values are 3, 3 and
        /// false.
        /// </summary>
        public static ServiceModel.MeetingsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Meeting> resp)
        { return new ServiceModel.MeetingsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// MeetingType results become a MeetingTypesResponse. Each response type is the target of
        /// one overload only, so MeetingsResponse and MeetingTypesResponse stay separate even
        /// though the entity names overlap.
        /// </summary>
        public static ServiceModel.MeetingTypesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.MeetingType> resp)
        { return new ServiceModel.MeetingTypesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// MetadataRule results become a MetadataRulesResponse. HitHighlightString is assigned
        /// last, after Results and HasMoreItems, and that order matters only if the target's
        /// setters depend on one another.
        /// </summary>
        public static ServiceModel.MetadataRulesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.MetadataRule> resp)
        { return new ServiceModel.MetadataRulesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// MinuteItem results become a MinuteItemsResponse. The conversion changes only the
        /// response type wrapping the data, and every value the caller reads afterwards was read
        /// from resp during this call.
        /// </summary>
        public static ServiceModel.MinuteItemsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.MinuteItem> resp)
        { return new ServiceModel.MinuteItemsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// MinuteItemType results become a MinuteItemTypesResponse. Values are read from resp once,
        /// during this call, and the method keeps no link to resp after it returns.
        /// </summary>
        public static ServiceModel.MinuteItemTypesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.MinuteItemType> resp)
        { return new ServiceModel.MinuteItemTypesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Notification results become a NotificationsResponse. Without this overload,
        /// resp.ToResponse() on a Notification search would not compile unless some other
        /// ToResponse accepts that type.
        /// </summary>
        public static ServiceModel.NotificationsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Notification> resp)
        { return new ServiceModel.NotificationsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// OfflineRecord results become an OfflineRecordsResponse. OfflineRecord and Record are
        /// separate type arguments, so each has its own overload and its own response type.
        /// </summary>
        public static ServiceModel.OfflineRecordsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.OfflineRecord> resp)
        { return new ServiceModel.OfflineRecordsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Origin results become an OriginsResponse. OriginHistory, below, is a different type
        /// argument and reaches a different overload despite sharing the prefix.
        /// </summary>
        public static ServiceModel.OriginsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Origin> resp)
        { return new ServiceModel.OriginsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// OriginHistory results become an OriginHistorysResponse, with the response name used
        /// exactly as spelled. Changing the spelling here alone would break compilation unless the
        /// response class is renamed to match.
        /// </summary>
        public static ServiceModel.OriginHistorysResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.OriginHistory> resp)
        { return new ServiceModel.OriginHistorysResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Record results become a RecordsResponse. HasMoreItems, Count and TotalResults all come
        /// from the one resp, so the method never mixes values from different searches or pages.
        /// </summary>
        public static ServiceModel.RecordsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Record> resp)
        { return new ServiceModel.RecordsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// RecordAction results become a RecordActionsResponse. The initializer reads resp eleven
        /// times, so resp must not be changed by another thread partway through, or the response
        /// could mix values from two states.
        /// </summary>
        public static ServiceModel.RecordActionsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.RecordAction> resp)
        { return new ServiceModel.RecordActionsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// RecordType results become a RecordTypesResponse. Here RecordType is the ServiceModel
        /// entity passed as the type argument, not a reflection Type object.
        /// </summary>
        public static ServiceModel.RecordTypesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.RecordType> resp)
        { return new ServiceModel.RecordTypesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Report results become a ReportsResponse. ReportBitmap, next, is a separate type argument
        /// with its own ReportBitmapsResponse target.
        /// </summary>
        public static ServiceModel.ReportsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Report> resp)
        { return new ServiceModel.ReportsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ReportBitmap results become a ReportBitmapsResponse. Results is handed over in one
        /// assignment, so whatever content the items hold is not processed here.
        /// </summary>
        public static ServiceModel.ReportBitmapsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ReportBitmap> resp)
        { return new ServiceModel.ReportBitmapsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Request results become a RequestsResponse. Request here is a ServiceModel type argument,
        /// and the method reads only the search response passed to it.
        /// </summary>
        public static ServiceModel.RequestsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Request> resp)
        { return new ServiceModel.RequestsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// SavedSearch results become a SavedSearchesResponse, whose plural adds "es". Target names
        /// are taken from the response classes as they exist, not built by a rule.
        /// </summary>
        public static ServiceModel.SavedSearchesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.SavedSearch> resp)
        { return new ServiceModel.SavedSearchesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Schedule results become a SchedulesResponse. ScheduledTask is a different type argument,
        /// handled by the next overload with a response name that follows another pattern.
        /// </summary>
        public static ServiceModel.SchedulesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Schedule> resp)
        { return new ServiceModel.SchedulesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ScheduledTask results become a ScheduledTaskListResponse, using a List suffix rather
        /// than a plural form.
        /// </summary>
        public static ServiceModel.ScheduledTaskListResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ScheduledTask> resp)
        { return new ServiceModel.ScheduledTaskListResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// SearchForm results become a SearchFormsResponse. SearchTitle comes from resp as a whole,
        /// not from the SearchForm items in Results, and the method derives neither from the other.
        /// </summary>
        public static ServiceModel.SearchFormsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.SearchForm> resp)
        { return new ServiceModel.SearchFormsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// SecurityCaveat results become a SecurityCaveatsResponse. The method applies no filtering
        /// of its own to Results, so every caveat the search returned appears in the response.
        /// </summary>
        public static ServiceModel.SecurityCaveatsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.SecurityCaveat> resp)
        { return new ServiceModel.SecurityCaveatsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// SecurityGuide results become a SecurityGuidesResponse. The caveat, guide and level
        /// entities sit side by side, each with its own type argument and its own response class.
        /// </summary>
        public static ServiceModel.SecurityGuidesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.SecurityGuide> resp)
        { return new ServiceModel.SecurityGuidesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// SecurityLevel results become a SecurityLevelsResponse. Count and Results are copied
        /// separately, so Count reports the search's own figure without the method counting
        /// Results.
        /// </summary>
        public static ServiceModel.SecurityLevelsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.SecurityLevel> resp)
        { return new ServiceModel.SecurityLevelsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// SharePointItem results become a SharePointItemsResponse. The conversion neither contacts
        /// any other system nor loads more items, and it only copies what resp already holds.
        /// </summary>
        public static ServiceModel.SharePointItemsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.SharePointItem> resp)
        { return new ServiceModel.SharePointItemsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Space results become a SpacesResponse. A single-item search with Count 1 and
        /// TotalResults 1 produces a SpacesResponse with both values 1 and the same Results.
        /// </summary>
        public static ServiceModel.SpacesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Space> resp)
        { return new ServiceModel.SpacesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// StopWord results become a StopWordsResponse. It is distinct from the Word overload
        /// further down, and the two type arguments never resolve to each other.
        /// </summary>
        public static ServiceModel.StopWordsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.StopWord> resp)
        { return new ServiceModel.StopWordsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        public static ServiceModel.TodoItemsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.TodoItem> resp)
        { return new ServiceModel.TodoItemsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// UserLabel results become a UserLabelsResponse. The type argument must be
        /// ServiceModel.UserLabel as written, because no other overload here accepts it.
        /// </summary>
        public static ServiceModel.UserLabelsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.UserLabel> resp)
        { return new ServiceModel.UserLabelsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Word results become a WordsResponse. HitHighlightString is copied for this entity too,
        /// since every overload applies the same property set regardless of the entity.
        /// </summary>
        public static ServiceModel.WordsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Word> resp)
        { return new ServiceModel.WordsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Workflow results become a WorkflowsResponse. WorkflowTemplate and ExternalWorkflow are
        /// separate type arguments with their own overloads, so only a Workflow search converts
        /// here.
        /// </summary>
        public static ServiceModel.WorkflowsResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Workflow> resp)
        { return new ServiceModel.WorkflowsResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// WorkflowTemplate results become a WorkflowTemplatesResponse. The template items in
        /// Results are passed on as they are, and nothing here instantiates or expands a template.
        /// </summary>
        public static ServiceModel.WorkflowTemplatesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.WorkflowTemplate> resp)
        { return new ServiceModel.WorkflowTemplatesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// WorkingCopy results become a WorkingCopysResponse, whose name is used as spelled. Like
        /// OriginHistorysResponse, it keeps the y before the s.
        /// </summary>
        public static ServiceModel.WorkingCopysResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.WorkingCopy> resp)
        { return new ServiceModel.WorkingCopysResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// ZipCode results become a ZipCodesResponse. The conversion does not check or normalise
        /// any item in Results, and the entities are handed on as the search produced them.
        /// </summary>
        public static ServiceModel.ZipCodesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.ZipCode> resp)
        { return new ServiceModel.ZipCodesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

        /// <summary>
        /// Database results become a DatabasesResponse. Its place after ZipCode, out of
        /// alphabetical order, has no effect, because overload resolution depends only on the type
        /// argument and not on position in the class.
        /// </summary>
        public static ServiceModel.DatabasesResponse ToResponse(this ServiceModel.TrimMainObjectSearchResponse<ServiceModel.Database> resp)
        { return new ServiceModel.DatabasesResponse() { TotalResults = resp.TotalResults, CountStringEx = resp.CountStringEx, MinimumCount = resp.MinimumCount, Count = resp.Count, SearchTitle = resp.SearchTitle, PropertiesAndFields = resp.PropertiesAndFields, ResponseStatus = resp.ResponseStatus, UpdateErrorResults = resp.UpdateErrorResults, Results = resp.Results, HasMoreItems = resp.HasMoreItems, HitHighlightString = resp.HitHighlightString }; }

    }
}
