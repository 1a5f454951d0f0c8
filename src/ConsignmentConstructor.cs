/*
 * Validates a service-model consignment and builds the SDK consignment through one of three
 * constructor overloads. Disposal method, cutoff date, number and description are required and
 * checked in that order, so the first missing one is the one reported. Query and filter strings
 * become an optional record search; SelectingTopContainers and ExtraLocationsToApprove then decide
 * which overload receives the remaining flags.
 */
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.SDK;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using TrimMainObjectSearch = IXVEVO.GARROLOR.SDK.TrimMainObjectSearch;

namespace IXVEVO.GARROLOR.Service
{
	public class ConsignmentConstructor : BaseTrimMainObjectConverter
	{
		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Consignment; }
		}

		public override TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			var consignment = trimObject as IXVEVO.GARROLOR.ServiceModel.Consignment;

			if (consignment.DisposalMethod == null)
			{
				throw new ParameterRequiredException(PropertyIds.Consignment_Disposal);
			}

			if (consignment.CutoffDate == null)
			{
				throw new ParameterRequiredException(PropertyIds.Consignment_CutoffDate);
			}

			// Number and description must be non-empty, not just non-null; a whitespace-only
			// string still passes here.
			if (string.IsNullOrEmpty(consignment.Number))
			{
				throw new ParameterRequiredException(PropertyIds.Consignment_Number);
			}

			if (string.IsNullOrEmpty(consignment.Description))
			{
				throw new ParameterRequiredException(PropertyIds.Consignment_Description);
			}

			// Stays null when neither string has non-whitespace text, so the consignment is built
			// with no record search.
			TrimMainObjectSearch srFilter = null;

			if (!string.IsNullOrWhiteSpace(consignment.QueryString) || !string.IsNullOrWhiteSpace(consignment.FilterString))
			{
				// The search always targets records, and query and filter strings can both be
				// applied to it.
				srFilter = new TrimMainObjectSearch(database, IXVEVO.GARROLOR.SDK.BaseObjectTypes.Record);

				if (!string.IsNullOrWhiteSpace(consignment.QueryString))
				{
					srFilter.SetSearchString(consignment.QueryString);
				}

				if (!string.IsNullOrWhiteSpace(consignment.FilterString))
				{
					srFilter.SetFilterString(consignment.FilterString);
				}
			}

			// A SelectingTopContainers of true picks the top-container overload.
			// OnlyScheduledDisposal, AllowOutsideSchedule and ExtraLocationsToApprove are then not
			// passed.
			if (consignment.SelectingTopContainers)
			{
				return new IXVEVO.GARROLOR.SDK.Consignment(database, (IXVEVO.GARROLOR.SDK.DisposalType)consignment.DisposalMethod.Value.Value,
											   consignment.CutoffDate.ToTrimDateTime(database), true, srFilter, consignment.AllowOnHold,
											   consignment.OwnerApproval, consignment.UseOwnerAdminForApproval);
			}
			else
			{
				// Only the non-top-container path looks at ExtraLocationsToApprove; a null list
				// selects the overload without locations, while an empty list still passes an
				// empty LocationList.
				if (consignment.ExtraLocationsToApprove != null)
				{
					var sdkLocations = new LocationList();

					foreach (var trimRef in consignment.ExtraLocationsToApprove)
					{
						// Each reference is resolved and cast to an SDK location; a reference that
						// is not a location adds null to the list.
						sdkLocations.Add(trimRef.FindTrimObject(database) as IXVEVO.GARROLOR.SDK.Location);
					}

					return new IXVEVO.GARROLOR.SDK.Consignment(database, (IXVEVO.GARROLOR.SDK.DisposalType)consignment.DisposalMethod.Value.Value, consignment.CutoffDate.ToTrimDateTime(database), srFilter, consignment.OnlyScheduledDisposal,
											   consignment.AllowOutsideSchedule, consignment.AllowOnHold, consignment.OwnerApproval, consignment.UseOwnerAdminForApproval, sdkLocations);

				}

				return new IXVEVO.GARROLOR.SDK.Consignment(database, (IXVEVO.GARROLOR.SDK.DisposalType)consignment.DisposalMethod.Value.Value, consignment.CutoffDate.ToTrimDateTime(database), srFilter, consignment.OnlyScheduledDisposal,
											   consignment.AllowOutsideSchedule, consignment.AllowOnHold, consignment.OwnerApproval, consignment.UseOwnerAdminForApproval);
			}
		}
	}
}
