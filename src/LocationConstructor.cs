/*
 * Builds an SDK location of the requested location type, which must be given.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;

namespace IXVEVO.GARROLOR.Service
{
	public class LocationConstructor : BaseTrimMainObjectConverter
	{
		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Location; }
		}

		public override TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			// A TypeOfLocation equal to None raises ParameterRequiredException for LocationType;
			// otherwise its inner value is cast by number to the SDK LocationType.
			if ((trimObject as IXVEVO.GARROLOR.ServiceModel.Location).TypeOfLocation != IXVEVO.GARROLOR.ServiceModel.LocationType.None)
			{
				return new IXVEVO.GARROLOR.SDK.Location(database, (IXVEVO.GARROLOR.SDK.LocationType)(trimObject as IXVEVO.GARROLOR.ServiceModel.Location).TypeOfLocation.Value.Value);
			}
			else
			{
				throw new ParameterRequiredException(PropertyIds.LocationType);
			}
		}
	}
}
