/*
 * Creates a new SDK origin of the origin type given in the service-model object, and fails when no
 * origin type was supplied.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class OriginConstructor : BaseTrimMainObjectConverter
    {

        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.Origin;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            ServiceModel.Origin TrimOrigin = trimObject as ServiceModel.Origin;
            if (TrimOrigin.TypeOfOrigin != null) return new SDK.Origin(database, (SDK.OriginType)TrimOrigin.TypeOfOrigin.Value.Value);
            // Without an origin type, the error names the OriginType property as required for this
            // object type.
            throw new ObjectRequiredException(database, PropertyIds.OriginType, (BaseObjectTypes)trimObject.TrimType);
        }
    }
}
