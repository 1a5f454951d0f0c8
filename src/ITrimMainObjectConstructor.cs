/*
 * Contract for building an SDK main object from a service-model object, with WillConvert reporting
 * which object types it handles.
 */
namespace IXVEVO.GARROLOR.Service
{
    public interface ITrimMainObjectConstructor
    {
        bool WillConvert(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimObject);

        IXVEVO.GARROLOR.SDK.TrimMainObject Construct(IXVEVO.GARROLOR.SDK.Database database, IXVEVO.GARROLOR.ServiceModel.TrimObject trimObject);


    }
}
