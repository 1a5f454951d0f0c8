/*
 * Maps a user-option set id to a new instance of the matching service-model options class, built
 * with its parameterless constructor. Each case returns a freshly constructed object, so two calls
 * never share an instance. Ids with no case here are rejected with an HTTP 500 error rather than a
 * null result.
 */
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using System.Net;

namespace IXVEVO.GARROLOR.Service
{
	public static class UserOptionConstructor
	{

		public static IXVEVO.GARROLOR.ServiceModel.IUserOptions MakeUserOptions(UserOptionSetIds optionsSetId)
		{
			switch (optionsSetId)
			{
				// Adding a new option set needs a case here returning its options class; otherwise
				// requests for it fail at the default branch.
				case UserOptionSetIds.AppearanceUserOptions:
					return new AppearanceUserOptions();
				case UserOptionSetIds.BlockedSearchMethodUserOptions:
					return new BlockedSearchMethodsUserOptions();
				case UserOptionSetIds.ConsignmentLogUserOptions:
					return new ConsignmentLogUserOptions();
				case UserOptionSetIds.CustomUserTypesUserOptions:
					return new CustomUserTypesUserOptions();
				case UserOptionSetIds.DroppedFilesUserOptions:
					return new DroppedFilesUserOptions();
				case UserOptionSetIds.DroppedFoldersUserOptions:
					return new DroppedFoldersUserOptions();
				case UserOptionSetIds.DropzoneUserOptions:
					return new DropzoneUserOptions();
				case UserOptionSetIds.EmailUserOptions:
					return new EmailUserOptions();
				case UserOptionSetIds.EmailingRecordsUserOptions:
					return new EmailingRecordsUserOptions();
				case UserOptionSetIds.ExplorerConfigUserOptions:
					return new ExplorerConfigUserOptions();
				case UserOptionSetIds.ExternalSharingUserOptions:
					return new ExternalSharingUserOptions();
				case UserOptionSetIds.FavoriteSearchMethodsUserOptions:
					return new FavoriteSearchMethodsUserOptions();
				case UserOptionSetIds.FileTypesUserOptions:
					return new FileTypesUserOptions();
				case UserOptionSetIds.GisDataUserOptions:
					return new GisDataUserOptions();
				case UserOptionSetIds.LocaleUserOptions:
					return new LocaleUserOptions();
				case UserOptionSetIds.OutlookUserOptions:
					return new OutlookUserOptions();
				case UserOptionSetIds.PolicyCentreUserOptions:
					return new PolicyCentreUserOptions();
				case UserOptionSetIds.RecentSearchMethodsUserOptions:
					return new RecentSearchMethodsUserOptions();
				case UserOptionSetIds.ReporterUserOptions:
					return new ReporterUserOptions();
				case UserOptionSetIds.RibbonUserOptions:
					return new RibbonUserOptions();
				case UserOptionSetIds.SearchUserOptions:
					return new SearchUserOptions();
				case UserOptionSetIds.SortAndFilterUserOptions:
					return new SortAndFilterUserOptions();
				case UserOptionSetIds.SpellingUserOptions:
					return new SpellingUserOptions();
				case UserOptionSetIds.StartupUserOptions:
					return new StartupUserOptions();
				case UserOptionSetIds.StoreMetadataUserOptions:
					return new StoreMetadataUserOptions();
				case UserOptionSetIds.TraySortAndFilterUserOptions:
					return new TraySortAndFilterUserOptions();
				case UserOptionSetIds.TreeBoxUserOptions:
					return new TreeBoxUserOptions();
				case UserOptionSetIds.ViewerUserOptions:
					return new ViewerUserOptions();
				case UserOptionSetIds.ViewPaneUserOptions:
					return new ViewPaneUserOptions();
				case UserOptionSetIds.WebClientUserOptions:
					return new WebClientUserOptions();
				case UserOptionSetIds.WebClientCommandBarUserOptions:
					return new WebClientCommandBarUserOptions();
				// Any UserOptionSetIds value without a case, including values added to the enum
				// later, reaches here and becomes an HttpError with status 500, error code "1267"
				// and the message that user options are not supported.
				default:
					throw new HttpError(HttpStatusCode.InternalServerError, "1267", "User Options not supported.");
			}
		}
	}
}
