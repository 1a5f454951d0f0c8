// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
namespace IXVEVO.GARROLOR.SDK
{
    // The enums below are the argument and state types of the main objects' actions.

    /// <summary>The ways a record can be disposed of; None is a record not disposed.</summary>
    public enum DisposalType
    {
        None = 0,
        Destroy = 1,
        Transfer = 2,
        ArchiveLocal = 3,
        ArchiveInterim = 4,
    }

    /// <summary>The method passed to Record.Dispose; the same members and numbers as DisposalType.</summary>
    public enum MethodOfDisposal
    {
        None = 0,
        Destroy = 1,
        Transfer = 2,
        ArchiveLocal = 3,
        ArchiveInterim = 4,
    }

    public enum ContactType
    {
        Author = 1,
        Addressee = 2,
        Representative = 3,
        Other = 4,
        AllContactType = 5,
    }

    /// <summary>Why a location is linked to a record.</summary>
    public enum RecordLocationType
    {
        Contact = 1,
        Author = 2,
    }

    public enum RenditionType
    {
        Other = 0,
        Longevity = 1,
        Thumbnail = 2,
        Redaction = 3,
        Ocr = 4,
        Summary = 5,
    }

    /// <summary>Whose assignee a newly attached action gets.</summary>
    public enum AssigneeOption
    {
        UseActionDefault = 0,
        UseSpecified = 1,
    }

    /// <summary>Where a newly attached action goes in the record's list of actions.</summary>
    public enum InsertPos
    {
        AtStart = 0,
        AtEnd = 1,
        Before = 2,
        After = 3,
    }

    public enum RequestTypes
    {
        Standard = 0,
        Recurring = 1,
        RequestRecord = 2,
        MailRecord = 3,
        Service = 4,
        RetrievalRequest = 5,
    }

    public enum RequestPriority
    {
        Normal = 0,
        High = 1,
    }

    public enum FrequencyType
    {
        Days = 1,
        Weeks = 2,
        Months = 3,
        Years = 4,
    }

    public enum NotesUpdateType
    {
        None = 0,
        Replace = 1,
        Append = 2,
        Prepend = 3,
    }

    public enum CheckinPlaceTypes
    {
        Directory = 0,
        MailFolder = 1,
    }

    public enum SnapAddressType
    {
        None = 0,
        Email = 1,
        Fax = 2,
        Postal = 3,
    }

    public enum CommunicatorType
    {
        To = 0,
        Cc = 1,
        Bcc = 2,
        From = 3,
    }

    public enum ClientMatterInterestTypes
    {
        None = 0,
        Direct = 1,
        Indirect = 2,
    }

    public enum ClientMatterPartyType
    {
        Client = 1,
        OtherParty = 2,
    }

    public enum ClientMatterRoleType
    {
        Responsible = 1,
        Assisting = 2,
    }

    public enum AddressTypes
    {
        Street = 1,
        Postal = 2,
    }

    public enum EmailAddressType
    {
        Smtp = 0,
        Other = 1,
    }

    public enum OriginType
    {
        Folder = 1,
        MailBox = 2,
        BulkLoader = 3,
        Scanner = 4,
    }

    public enum StoreType
    {
        FileSystem = 1,
        Database = 2,
        Cloud = 3,
    }

    public enum ArchiveEventOccurrenceType
    {
        Once = 1,
        Recurring = 2,
    }

    public enum LocRelationshipType
    {
        MemberOf = 1,
        ReportsTo = 2,
        RelatedTo = 3,
    }

    public enum KeywordRelationshipType
    {
        Related = 1,
        Broader = 2,
        Narrower = 3,
        UseInstead = 4,
    }

    public enum RecordRelationshipType
    {
        IsRelatedTo = 1,
        IsAlternativeOf = 2,
        IsSupersededBy = 3,
        IsRedactionOf = 4,
    }

    public enum DocumentReviewStates
    {
        None = 0,
        UnderReview = 1,
        Reviewed = 2,
        Final = 3,
    }

    /// <summary>Where a record is now, against its home.</summary>
    public enum RecLocSubTypes
    {
        Same = 0,
        Other = 1,
        Missing = 2,
        InContainer = 3,
    }

    /// <summary>Whether records of a type may hold electronic documents.</summary>
    public enum UseStoreType
    {
        None = 0,
        UseDefault = 1,
        UseSpecific = 2,
    }

    public enum TitlingMethods
    {
        FreeText = 0,
        Thesaurus = 1,
        ThesaurusAndFreeText = 2,
    }

    public enum LocationType
    {
        NotSet = 0,
        Organization = 1,
        Position = 2,
        Person = 3,
        Group = 4,
    }

    /// <summary>What a user location is allowed to do.</summary>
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

    /// <summary>The events the audit history records.</summary>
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

    public enum ConsignmentApprovalStatus
    {
        Pending = 0,
        Approved = 1,
        Rejected = 2,
    }

    public enum ConsignmentRejectionStatus
    {
        Pending = 0,
        Confirmed = 1,
        Cancelled = 2,
    }
}
