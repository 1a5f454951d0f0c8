/*
 * Reassigns a workflow activity to a new location. The new assignee must be named in the request,
 * and the endpoint accepts only Activity objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Activity = IXVEVO.GARROLOR.SDK.Activity;
using Location = IXVEVO.GARROLOR.SDK.Location;

namespace IXVEVO.GARROLOR.Service
{
    public class ReassignActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // This is a single-entry array that is rebuilt on every read.
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(ReassignActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                // A missing newAssignee fails before the activity is used, even when the activity
                // itself is null.
                if (request.newAssignee == null)
                {
                    // The error text is the AssignedToRequired message looked up for this
                    // Database, not a literal parameter name.
                    throw new ParameterRequiredException(TrimApplicationBase.GetMessage(this.Database, MessageIds.AssignedToRequired));
                };
                if (trimMainObject != null)
                {
                    // The assignee is found in Database and cast to Location. Anything that is not
                    // a Location reaches Reassign as null.
                    trimMainObject.Reassign(request.newAssignee.FindTrimObject(Database) as Location);
                }
            });
        }
    }
}
