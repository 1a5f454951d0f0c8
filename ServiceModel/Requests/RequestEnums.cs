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

    /// <summary>The kinds of request RequestRecord makes.</summary>
    public enum RequestTypes
    {
        RequestRecord,
        MailRecord,
        TransferCustody,
        Service,
        RetrievalRequest,
    }

    /// <summary>Which favorites label a user label request uses when it names no label; the same members and numbers as the SDK's.</summary>
    public enum FavoriteType
    {
        Default = 0,
    }
}
