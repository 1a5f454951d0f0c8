/*
 * Builds a consignment rejection for a record with a reject reason, checking the record first and
 * the reason second so the first missing one is the one reported.
 */
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.SDK;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;

namespace IXVEVO.GARROLOR.Service
{
	public class ConsignmentRejectionConstructor : BaseTrimMainObjectConverter
	{
		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.ConsignmentRejection; }
		}

		public override TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			var consignmentRejection = trimObject as IXVEVO.GARROLOR.ServiceModel.ConsignmentRejection;
			if (consignmentRejection.Record == null)
			{
				throw new ParameterRequiredException(PropertyIds.ConsignmentReject_RecordUri);
			}

			if (consignmentRejection.RejectReason == null)
			{
				throw new ParameterRequiredException(PropertyIds.ConsignmentReject_Reason);
			}

			// The record reference goes through FindOrCreateTrimObject, not FindTrimObject, and is
			// cast to an SDK record before being passed with the reason.
			return new IXVEVO.GARROLOR.SDK.ConsignmentRejection(consignmentRejection.Record.FindOrCreateTrimObject(database) as IXVEVO.GARROLOR.SDK.Record, consignmentRejection.RejectReason);
		}
	}
}
