// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>The kind of value a property holds or a search clause takes.</summary>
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
        /// <summary>A property holding one value of an enum.</summary>
        EnumValue = 10,
        /// <summary>A search clause taking one value of an enum.</summary>
        Enum = 11,
        /// <summary>A search clause taking a set of values of an enum.</summary>
        Set = 12,
        /// <summary>A search clause taking objects (by Uri or by a search).</summary>
        TrimObject = 13,
        /// <summary>A property holding a reference to a main object.</summary>
        TrimRef = 14,
    }

    /// <summary>The kind of value a user-defined field holds.</summary>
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

    /// <summary>Server features that can be switched on per database.</summary>
    public enum ProductFeatures
    {
        EnhancedRequestManagement = 1,
        DownloadDocumentUnderAdvancedSecurity = 2,
    }

    /// <summary>Licensable modules of the records server (none is licensed here).</summary>
    public enum LicenseTypes
    {
    }

    /// <summary>Permissions a user can hold on a main object.</summary>
    public enum GenericPermissions
    {
        Read = 1,
        Browse = 2,
    }

    /// <summary>How property values are turned into display strings.</summary>
    public enum StringDisplayType
    {
        Default = 0,
        Normal = 1,
    }

    /// <summary>Which items a data-entry form shows.</summary>
    public enum EditFormStyle
    {
        Full = 0,
        Simple = 1,
    }

    /// <summary>The kinds of page a data-entry form has.</summary>
    public enum DataEntryPageType
    {
        Generic = 0,
        child = 1,
        ACL = 2,
        Notes = 3,
        security = 4,
        address = 5,
    }

    /// <summary>Comparisons a search clause can make with its criteria.</summary>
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

    /// <summary>The operators of a search stack.</summary>
    public enum TrimSearchOperatorType
    {
        And = 0,
        Or = 1,
        Not = 2,
    }

    /// <summary>How an access-control function is set.</summary>
    public enum AccessControlSettings
    {
        /// <summary>No restriction: everyone may.</summary>
        None = 0,
        /// <summary>Only the function's access locations may.</summary>
        Private = 1,
        /// <summary>Taken from the container or default.</summary>
        Inherited = 2,
    }

    /// <summary>How an access-control function refers to its locations.</summary>
    public enum AccessControlReferenceStyle
    {
        Default = 0,
        Explicit = 1,
        FromContainer = 2,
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

    /// <summary>The access-control functions of any other main object.</summary>
    public enum ObjectFunction
    {
        View = 1,
        Update = 2,
        ModifyAccess = 3,
        Delete = 4,
    }

    /// <summary>The sets of user options kept per user (and once globally).</summary>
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
        RecentSearchMethods = RecentSearchMethodsUserOptions,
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

    /// <summary>The trays whose default record filter and sort a user can keep.</summary>
    public enum TrayType
    {
        Favorites = 0,
        Work = 1,
        In = 2,
        CheckedOut = 3,
        Recent = 4,
    }

    /// <summary>The kinds of favorites label a user has.</summary>
    public enum FavoriteType
    {
        Default = 0,
    }

    /// <summary>Stock menus.</summary>
    public enum PopupIds
    {
        None = 0,
        Custom = 1,
        ObjectMenu = 2,
    }

    /// <summary>How the bulk loader takes a record's document.</summary>
    public enum BulkLoaderCopyMode
    {
        Copy = 0,
        Move = 1,
    }

    /// <summary>Commands a client can run on objects; the numbers are shared with the model's CommandIds.</summary>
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
}
