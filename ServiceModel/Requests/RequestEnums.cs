namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>Which actions of a record's action list CompleteActions completes.</summary>
    public enum ActionToComplete
    {
        CurrentIncomplete,
        All,
        /// <summary>The one action given by RecordActionUri.</summary>
        Specific,
    }

    /// <summary>The kinds of request RequestRecord makes; also a request's RequestType, so the SDK's members keep their numbers.</summary>
    public enum RequestTypes
    {
        Standard = 0,
        Recurring = 1,
        RequestRecord = 2,
        MailRecord = 3,
        TransferCustody = 6,
        Service = 4,
        RetrievalRequest = 5,
    }

    /// <summary>Which favorites label a user label request uses when it names no label; the same members and numbers as the SDK's.</summary>
    public enum FavoriteType
    {
        Default = 0,
    }
}
