/*
 * Creates an origin history entry by starting a batch on an existing or newly created origin,
 * using the origin location given in the request.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class OriginHistoryConstructor : BaseTrimMainObjectConverter
    {

        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.OriginHistory;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            ServiceModel.OriginHistory TrimOriginHistory = trimObject as ServiceModel.OriginHistory;
            // Both checks run before any database lookup. A missing origin, or a location that is
            // null, empty or whitespace only, therefore fails without FindOrCreateTrimObject ever
            // being called.
            if (TrimOriginHistory.Origin == null ) throw new ObjectRequiredException(database, PropertyIds.Origin, (BaseObjectTypes)trimObject.TrimType);
            if (string.IsNullOrWhiteSpace(TrimOriginHistory.OriginLocationUsed )) throw new ParameterRequiredException(PropertyIds.OriginLocationUsed);

            return (TrimOriginHistory.Origin.FindOrCreateTrimObject(database) as Origin).StartBatch(TrimOriginHistory.OriginLocationUsed);
        }
    }
}
