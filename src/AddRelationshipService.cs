/*
 * Adds a relationship from one location to another. Post passes a lambda to the inherited
 * doPost<Location>. The lambda requires RelatedLocation, looks it up in Database and calls
 * AddRelationship with the relationship type and the default flag.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Location = IXVEVO.GARROLOR.SDK.Location;

namespace IXVEVO.GARROLOR.Service
{
    public class AddRelationshipService : MethodServiceBase, IMainObjectActionService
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

        public object Post(AddRelationship request)
        {
            return doPost<Location>(request,
                (trimMainObject) =>
                {
                    // This check runs before the null test on the target, so a missing related
                    // location throws even when no target object is given.
                    if (request.RelatedLocation == null)
                        throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database, MessageIds.RelatedLocationRequired));

                    if (trimMainObject != null)
                        trimMainObject.AddRelationship(request.RelatedLocation.FindTrimObject(Database) as Location, request.RelationshipType, request.MakeThisTheDefaultRelationship);
                });
        }

    }
}
