namespace IXVEVO.GARROLOR.ServiceAPI.Model
{
    /// <summary>Who a record is assigned to by SetAssignee.</summary>
    public enum AssigneeType
    {
        /// <summary>The record's whereabouts are unknown.</summary>
        Missing,
        /// <summary>The record is back at its home location.</summary>
        Home,
        /// <summary>The record is with the given location.</summary>
        OtherLocation,
        /// <summary>The record goes to its requester.</summary>
        RequesterClassified,
    }
}
