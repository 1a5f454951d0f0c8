/*
 * Base for per-type constructors: WillConvert matches a request's object type against the
 * TypeToConvert each subclass supplies, and Construct refuses creation unless a subclass overrides
 * it.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;

namespace IXVEVO.GARROLOR.Service
{
	public abstract class BaseTrimMainObjectConverter : ITrimMainObjectConstructor
	{
		public bool WillConvert(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
		{
			return trimType == TypeToConvert;
		}

		public abstract IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert { get; }

		public virtual TrimMainObject Construct(Database database, TrimObject trimObject)
		{			
            // The cast converts by numeric value from the service-model type enum to the SDK one.
            throw new CreationNotSupportedException(database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)trimObject.TrimType);
		}
	}
}
