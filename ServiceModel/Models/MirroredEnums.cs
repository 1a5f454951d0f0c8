namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The commands a client can run; the same members and numbers as the SDK's.</summary>
    public enum CommandIds
    {
        TMOMenuViewFormattedHtml = 1,
        CPCMAssignRecordSelected = 2,
        AssignRecord = 3,
        RMRecordEmailAsAttachment = 4,
        AENRecordMenuCheckOut = 5,
        TMOMenuCheckoutForOffline = 6,
        AssignSupervisor = 7,
        RMRecordEmailAsMessageLink = 8,
        MyWorkCompleteRecord = 9,
        AENRecordMenuCheckIn = 10,
        HistoryModifyRecord = 11,
        TMOMenuMoveTopics = 12,
        TMOMenuMoveLocations = 13,
        AddRecordToCurrentFolder = 14,
        AddRecordToWebFolder = 15,
        AddRecordToExistingWebFolder = 16,
        TMOMenuLocationsClientHostsRecord = 17,
        ExternalAccessAEN_ControlledAll = 18,
        UpdateLinkByUri = 19,
        TMOMenuAddNotes = 20,
        TMOMenuChangeContainer = 21,
        AENClipboardMenuRemove = 22,
        AENWebLast = 23,
        AENRecordMenuTransferCustody = 24,
        RMOpenServerFile = 25,
        OpenApp = 26,
        DrillDown = 27,
        RMRecordAddLinkToGoogle = 28,
        AEN_RMWebOpenTracker = 29,
        AENRecordMenuDownloadAttachments = 30,
        TMOMenuAddToPopmenu = 31,
        CPCMAddRecordToPopmenu = 32,
        AddToMarkupBasket = 33,
        LinkCascadeReassign = 34,
        TMOMenuDownloadAsRTF = 35,
        TMOMenuDownloadAsPDF = 36,
        TMOMenuDownloadAsHTML = 37,
        TMOMenuLinkReferralDocuments = 38,
        RMRecordRelatedRecords = 39,
        TMOMenuMarkAsFileCopy = 40,
        TMOMenuRecordSearchVersions = 41,
        TMOMenuLinkToRecord = 42,
        AENRecordMenuWorkFlow = 43,
        AENRecordMenuRelations = 44,
        LinkFunctions = 45,
        CPCMFunctionsForSelected = 46,
        AssignmentFunctions = 47,
        AssignmentFunctionsForSelected = 48,
        TMOMenuMultiClassifyReferralDocuments = 49,
        TMOMenuMultiClassifyRecord = 50,
        TMOMenuMultiClassify = 51,
        RMRedirectWebPageMenu = 52,
    }

    /// <summary>The sets of user options; the same members and numbers as the SDK's.</summary>
    public enum UserOptionSetIds
    {
        AppearanceUserOptions = 1,
        BlockedSearchMethodUserOptions = 2,
        ConsignmentLogUserOptions = 3,
        CustomUserTypesUserOptions = 4,
        DroppedFilesUserOptions = 5,
        DroppedFoldersUserOptions = 6,
        DropzoneUserOptions = 7,
        EmailUserOptions = 8,
        EmailingRecordsUserOptions = 9,
        ExplorerConfigUserOptions = 10,
        ExternalSharingUserOptions = 11,
        FavoriteSearchMethodsUserOptions = 12,
        FileTypesUserOptions = 13,
        GisDataUserOptions = 14,
        LocaleUserOptions = 15,
        OutlookUserOptions = 16,
        PolicyCentreUserOptions = 17,
        RecentSearchMethodsUserOptions = 18,
        RecentSearchMethods = 18,
        ReporterUserOptions = 19,
        RibbonUserOptions = 20,
        SearchUserOptions = 21,
        SortAndFilterUserOptions = 22,
        SpellingUserOptions = 23,
        StartupUserOptions = 24,
        StoreMetadataUserOptions = 25,
        TraySortAndFilterUserOptions = 26,
        TreeBoxUserOptions = 27,
        ViewPaneUserOptions = 28,
        ViewerUserOptions = 29,
        WebClientCommandBarUserOptions = 30,
        WebClientUserOptions = 31,
    }

    /// <summary>The enumerations of the records server, each named after its enum; the same members and numbers as the SDK's.</summary>
    public enum AllEnumerations
    {
        None = 0,
        AccessControlReferenceStyle = 1,
        AccessControlSettings = 2,
        AddressTypes = 3,
        BaseObjectTypes = 4,
        CheckinPlaceTypes = 5,
        CommandIds = 6,
        CommunicatorType = 7,
        ComparisonType = 8,
        ContactType = 9,
        DataEntryPageType = 10,
        DisposalType = 11,
        DocumentReviewStates = 12,
        Events = 13,
        GenericPermissions = 14,
        LocationType = 15,
        MethodOfDisposal = 16,
        NotesUpdateType = 17,
        ObjectFunction = 18,
        ProductFeatures = 19,
        PropertyFormats = 20,
        RecLocSubTypes = 21,
        RecordFunction = 22,
        RecordLocationType = 23,
        RequestPriority = 24,
        RequestTypes = 25,
        SearchClauseIds = 26,
        SnapAddressType = 27,
        TitlingMethods = 28,
        TrayType = 29,
        UseStoreType = 30,
        UserFieldFormats = 31,
        UserOptionSetIds = 32,
        UserPermissions = 33,
        ArchiveEventOccurrenceType = 34,
        AssigneeOption = 35,
        BulkLoaderCopyMode = 36,
        ClientMatterInterestTypes = 37,
        ClientMatterPartyType = 38,
        ClientMatterRoleType = 39,
        ConsignmentApprovalStatus = 40,
        ConsignmentRejectionStatus = 41,
        EditFormStyle = 42,
        EmailAddressType = 43,
        FavoriteType = 44,
        FrequencyType = 45,
        InsertPos = 46,
        KeywordRelationshipType = 47,
        LicenseTypes = 48,
        LocRelationshipType = 49,
        OriginType = 50,
        PopupIds = 51,
        RecordRelationshipType = 52,
        RenditionType = 53,
        StoreType = 54,
        StringDisplayType = 55,
        TrimErrorLevel = 56,
        TrimIcons = 57,
        TrimSearchOperatorType = 58,
    }

    /// <summary>The kinds of location.</summary>
    public enum LocationType
    {
        NotSet = 0,
        Organization = 1,
        Position = 2,
        Person = 3,
        Group = 4,
        None = NotSet,
    }

    /// <summary>The permissions a location can have.</summary>
    public enum UserPermissions
    {
        Administer = 1,
        ManageRecords = 2,
        CreateRecords = 3,
        ModifyRecords = 4,
        DeleteRecords = 5,
        ViewDocuments = 6,
        ModifyAccessControls = 7,
    }

    /// <summary>How new notes are combined with the existing ones.</summary>
    public enum NotesUpdateType
    {
        None = 0,
        Replace = 1,
        Append = 2,
        Prepend = 3,
    }

    /// <summary>How a search clause compares its criteria.</summary>
    public enum ComparisonType
    {
        NoComparison = 0,
        Equal = 1,
        NotEqual = 2,
        LessThan = 3,
        LessThanOrEqual = 4,
        GreaterThan = 5,
        GreaterThanOrEqual = 6,
    }

    /// <summary>How the locations of an access-control function are applied.</summary>
    public enum AccessControlSettings
    {
        None = 0,
        Private = 1,
        Inherited = 2,
    }

    /// <summary>How display strings are formatted.</summary>
    public enum StringDisplayType
    {
        Default = 0,
        Normal = 1,
    }

    /// <summary>The record trays of a user.</summary>
    public enum TrayType
    {
        Favorites = 0,
        Work = 1,
        In = 2,
        CheckedOut = 3,
        Recent = 4,
    }

    /// <summary>The operators of a search stack.</summary>
    public enum TrimSearchOperatorType
    {
        And = 0,
        Or = 1,
        Not = 2,
    }

    /// <summary>The kinds of menu entry.</summary>
    public enum MenuItemTypes
    {
        CommandDef = 0,
        MenuPopup = 1,
        CustomMenuPopup = 2,
        MenuSeparator = 3,
    }

    /// <summary>The access-control functions of a record.</summary>
    public enum RecordFunction
    {
        ViewDocument = 1,
        ViewMetadata = 2,
        UpdateDocument = 3,
        UpdateProperties = 4,
        ModifyAccess = 5,
        DestroyRecord = 6,
        ContributeContents = 7,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum AccessControlReferenceStyle
    {
        Default = 0,
        Explicit = 1,
        FromContainer = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum AddressTypes
    {
        Street = 1,
        Postal = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum CheckinPlaceTypes
    {
        Directory = 0,
        MailFolder = 1,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum CommunicatorType
    {
        To = 0,
        Cc = 1,
        Bcc = 2,
        From = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ContactType
    {
        Author = 1,
        Addressee = 2,
        Representative = 3,
        Other = 4,
        AllContactType = 5,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum DataEntryPageType
    {
        Generic = 0,
        child = 1,
        ACL = 2,
        Notes = 3,
        security = 4,
        address = 5,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum DisposalType
    {
        None = 0,
        Destroy = 1,
        Transfer = 2,
        ArchiveLocal = 3,
        ArchiveInterim = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum DocumentReviewStates
    {
        None = 0,
        UnderReview = 1,
        Reviewed = 2,
        Final = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum Events
    {
        RecordCreated = 1,
        RecordModified = 2,
        RecordViewed = 3,
        RecordDeleted = 4,
        DocumentViewed = 5,
        DocumentCheckedIn = 6,
        DocumentCheckedOut = 7,
        DocumentDetached = 8,
        RecordMoved = 9,
        Other = 10,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum GenericPermissions
    {
        Read = 1,
        Browse = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum MethodOfDisposal
    {
        None = 0,
        Destroy = 1,
        Transfer = 2,
        ArchiveLocal = 3,
        ArchiveInterim = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ObjectFunction
    {
        View = 1,
        Update = 2,
        ModifyAccess = 3,
        Delete = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ProductFeatures
    {
        EnhancedRequestManagement = 1,
        DownloadDocumentUnderAdvancedSecurity = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum PropertyFormats
    {
        NoParameter = 0,
        String = 1,
        Text = 2,
        Boolean = 3,
        Number = 4,
        BigNumber = 5,
        Decimal = 6,
        Currency = 7,
        Date = 8,
        DateTime = 9,
        EnumValue = 10,
        Enum = 11,
        Set = 12,
        TrimObject = 13,
        TrimRef = 14,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum RecLocSubTypes
    {
        Same = 0,
        Other = 1,
        Missing = 2,
        InContainer = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum RecordLocationType
    {
        Contact = 1,
        Author = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum RequestPriority
    {
        Normal = 0,
        High = 1,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum SearchClauseIds
    {
        None = 0,
        NoClause = 0,
        All = 1,
        Uri = 2,
        Name = 3,
        SavedSearch = 4,
        RecUri = 5,
        RecordTitle = 6,
        RecordNumber = 7,
        RecordType = 8,
        RecordContainer = 9,
        RecordDateCreated = 10,
        RecordCabinet = 11,
        RecordCabinetIdentifier = 12,
        LocationSortName = 13,
        LocationLogin = 14,
        InLookupSet = 15,
        LookupItemName = 16,
        ToHEadRecord = 17,
        RequestHasResponse = 18,
        ToResponseDate = 19,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum SnapAddressType
    {
        None = 0,
        Email = 1,
        Fax = 2,
        Postal = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum TitlingMethods
    {
        FreeText = 0,
        Thesaurus = 1,
        ThesaurusAndFreeText = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum UseStoreType
    {
        None = 0,
        UseDefault = 1,
        UseSpecific = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum UserFieldFormats
    {
        String = 0,
        Text = 1,
        Xml = 2,
        Geography = 3,
        Number = 4,
        BigNumber = 5,
        Boolean = 6,
        Currency = 7,
        Decimal = 8,
        Datetime = 9,
        Date = 10,
        Object = 11,
        NoParameter = 12,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ArchiveEventOccurrenceType
    {
        Once = 1,
        Recurring = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum AssigneeOption
    {
        UseActionDefault = 0,
        UseSpecified = 1,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum BulkLoaderCopyMode
    {
        Copy = 0,
        Move = 1,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ClientMatterInterestTypes
    {
        None = 0,
        Direct = 1,
        Indirect = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ClientMatterPartyType
    {
        Client = 1,
        OtherParty = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ClientMatterRoleType
    {
        Responsible = 1,
        Assisting = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ConsignmentApprovalStatus
    {
        Pending = 0,
        Approved = 1,
        Rejected = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum ConsignmentRejectionStatus
    {
        Pending = 0,
        Confirmed = 1,
        Cancelled = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum EditFormStyle
    {
        Full = 0,
        Simple = 1,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum EmailAddressType
    {
        Smtp = 0,
        Other = 1,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum FrequencyType
    {
        Days = 1,
        Weeks = 2,
        Months = 3,
        Years = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum InsertPos
    {
        AtStart = 0,
        AtEnd = 1,
        Before = 2,
        After = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum KeywordRelationshipType
    {
        Related = 1,
        Broader = 2,
        Narrower = 3,
        UseInstead = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum LicenseTypes
    {
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum LocRelationshipType
    {
        MemberOf = 1,
        ReportsTo = 2,
        RelatedTo = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum OriginType
    {
        Folder = 1,
        MailBox = 2,
        BulkLoader = 3,
        Scanner = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum PopupIds
    {
        None = 0,
        Custom = 1,
        ObjectMenu = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum RecordRelationshipType
    {
        IsRelatedTo = 1,
        IsAlternativeOf = 2,
        IsSupersededBy = 3,
        IsRedactionOf = 4,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum RenditionType
    {
        Other = 0,
        Longevity = 1,
        Thumbnail = 2,
        Redaction = 3,
        Ocr = 4,
        Summary = 5,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum StoreType
    {
        FileSystem = 1,
        Database = 2,
        Cloud = 3,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum TrimErrorLevel
    {
        Good = 0,
        Warning = 1,
        Bad = 2,
    }

    /// <summary>Mirrors the SDK enum of the same name (same members and numbers).</summary>
    public enum TrimIcons
    {
        None = 0,
        Generic = 1,
        Record = 2,
        Location = 3,
        Activity = 4,
        Workflow = 5,
        Classification = 6,
        Keyword = 7,
        Request = 8,
        Consignment = 9,
        SavedSearch = 10,
        UserLabel = 11,
        FieldDefinition = 12,
        Origin = 13,
        Document = 14,
    }
}
