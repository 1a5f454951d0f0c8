using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// A set of user options. Its properties are named after the option set's property ids; the
    /// two flags say whether the global setting is read or written instead of the user's own.
    /// </summary>
    [DataContract]
    public abstract class UserOptionsBase : IUserOptions, IReturn<UserOptionsResponse>
    {
    }

    [DataContract]
    public class AppearanceUserOptions : UserOptionsBase { }

    [DataContract]
    public class BlockedSearchMethodsUserOptions : UserOptionsBase { }

    [DataContract]
    public class ConsignmentLogUserOptions : UserOptionsBase { }

    [DataContract]
    public class CustomUserTypesUserOptions : UserOptionsBase { }

    [DataContract]
    public class DroppedFilesUserOptions : UserOptionsBase { }

    [DataContract]
    public class DroppedFoldersUserOptions : UserOptionsBase { }

    [DataContract]
    public class DropzoneUserOptions : UserOptionsBase { }

    [DataContract]
    public class EmailUserOptions : UserOptionsBase { }

    [DataContract]
    public class EmailingRecordsUserOptions : UserOptionsBase { }

    [DataContract]
    public class ExplorerConfigUserOptions : UserOptionsBase { }

    [DataContract]
    public class ExternalSharingUserOptions : UserOptionsBase { }

    /// <summary>The user's favourite search methods, by object type.</summary>
    [DataContract]
    public class FavoriteSearchMethodsUserOptions : UserOptionsBase
    {
        [DataMember]
        public ClausesDictionary SearchClauses { get; set; }
    }

    [DataContract]
    public class FileTypesUserOptions : UserOptionsBase { }

    [DataContract]
    public class GisDataUserOptions : UserOptionsBase { }

    [DataContract]
    public class LocaleUserOptions : UserOptionsBase { }

    [DataContract]
    public class OutlookUserOptions : UserOptionsBase { }

    [DataContract]
    public class PolicyCentreUserOptions : UserOptionsBase { }

    /// <summary>The search methods the user used last, by object type.</summary>
    [DataContract]
    public class RecentSearchMethodsUserOptions : UserOptionsBase
    {
        [DataMember]
        public ClausesDictionary SearchClauses { get; set; }
    }

    [DataContract]
    public class ReporterUserOptions : UserOptionsBase { }

    [DataContract]
    public class RibbonUserOptions : UserOptionsBase { }

    [DataContract]
    public class SearchUserOptions : UserOptionsBase { }

    [DataContract]
    public class SortAndFilterUserOptions : UserOptionsBase { }

    [DataContract]
    public class SpellingUserOptions : UserOptionsBase { }

    [DataContract]
    public class StartupUserOptions : UserOptionsBase { }

    [DataContract]
    public class StoreMetadataUserOptions : UserOptionsBase { }

    /// <summary>The default filters and sorts of the user's favourites and record trays.</summary>
    [DataContract]
    public class TraySortAndFilterUserOptions : UserOptionsBase
    {
        /// <summary>Filter strings of the favourites, by object type.</summary>
        [DataMember]
        public Dictionary<BaseObjectTypes, string> DefaultFavoriteFilter { get; set; }

        /// <summary>Sort strings of the favourites, by object type.</summary>
        [DataMember]
        public Dictionary<BaseObjectTypes, string> DefaultFavoritesSort { get; set; }

        /// <summary>Filter strings of the record trays, by tray.</summary>
        [DataMember]
        public Dictionary<TrayType, string> DefaultRecordFilters { get; set; }

        /// <summary>Sort strings of the record trays, by tray.</summary>
        [DataMember]
        public Dictionary<TrayType, string> DefaultRecordSort { get; set; }
    }

    [DataContract]
    public class TreeBoxUserOptions : UserOptionsBase { }

    [DataContract]
    public class ViewerUserOptions : UserOptionsBase { }

    [DataContract]
    public class ViewPaneUserOptions : UserOptionsBase { }

    [DataContract]
    public class WebClientUserOptions : UserOptionsBase { }

    [DataContract]
    public class WebClientCommandBarUserOptions : UserOptionsBase { }
}
