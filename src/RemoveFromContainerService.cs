/*
 * Takes a record out of its container and gives it a new home location. The location must be named
 * in the request, and SupportedTrimTypes limits the endpoint to Record objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Location = IXVEVO.GARROLOR.SDK.Location;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveFromContainerService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Record };
            }
        }

        public object Post(RemoveFromContainer request)
        {
            // The type argument Record sets the type of the untyped lambda parameter.
            return doPost<Record>(request, trimMainObject =>
            {
                // The home location is required, and this check runs before the record null check.
                // The error text is the folder-location message looked up for this Database.
                if (request.NewHomeLocation == null)
                {
                    throw new ParameterRequiredException(TrimApplicationBase.GetMessage(this.Database, MessageIds.onDatabaseFolderLocation));
                }
                if (trimMainObject != null)
                {
                    // The location is found in Database and cast to Location. A non-Location
                    // result reaches RemoveFromContainer as null.
                    trimMainObject.RemoveFromContainer(request.NewHomeLocation.FindTrimObject(Database) as Location);
                }
            });
        }
    }
}
