/*
 * Places a record inside a container record named in the request. A request flag controls whether
 * the current location is set to home, and SupportedTrimTypes limits the endpoint to Record
 * objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class SetContainerService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Record };
            }
        }

        public object Post(SetContainer request)
        {
            return doPost<Record>(request, trimMainObject =>
            {
                // The container is required, and this check runs before the record null check. The
                // error text is the parent-collection message looked up for this Database.
                if (request.NewContainer == null)
                {
                    throw new ParameterRequiredException(TrimApplicationBase.GetMessage(this.Database, MessageIds.onDatabaseFolderParentColl));
                }
                if (trimMainObject != null)
                {
                    // The container is found in Database and cast to Record, and
                    // SetCurrentLocationToHome is passed through. A result that is not a Record
                    // reaches SetContainer as null.
                    trimMainObject.SetContainer(request.NewContainer.FindTrimObject(Database) as Record, request.SetCurrentLocationToHome);
                }
            });
        }
    }
}
