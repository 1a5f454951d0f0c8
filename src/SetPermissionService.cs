/*
 * Turns a permission on or off for a location: Post passes a lambda to the inherited
 * doPost<Location> that calls SetPermission with the request's Permission and TurnOn values.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Location = IXVEVO.GARROLOR.SDK.Location;

namespace IXVEVO.GARROLOR.Service
{
    public class SetPermissionService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Location };
            }
        }

        public object Post(SetPermission request)
        {
            return doPost<Location>(request,
                (trimMainObject) =>
                {
                    // TurnOn picks the direction: true grants the permission and false removes it.
                    // A null location is skipped.
                    if (trimMainObject != null)
                        trimMainObject.SetPermission(request.Permission, request.TurnOn);
                });
        }

    }
}
