/*
 * Builds an SDK electronic store of the requested store type, which is required.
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
	public class ElectronicStoreConstructor : BaseTrimMainObjectConverter
	{
		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.ElectronicStore; }
		}

		public override IXVEVO.GARROLOR.SDK.TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			var electronicStore = trimObject as IXVEVO.GARROLOR.ServiceModel.ElectronicStore;

			// The store type is a constructor argument rather than a property set afterwards, so a
			// missing one raises ObjectRequiredException naming StoreType and the requested object
			// type.
			if (electronicStore.StoreType != null)
			{
				return new IXVEVO.GARROLOR.SDK.ElectronicStore(database, electronicStore.StoreType.Value.Value);
			}
			else
			{
				throw new ObjectRequiredException(database, PropertyIds.StoreType, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)trimObject.TrimType);
			}
		}
	}
}
