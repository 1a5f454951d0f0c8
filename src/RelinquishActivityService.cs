/*
 * Relinquishes a workflow activity. Post gives doPost a callback that calls Relinquish on the
 * activity it receives, and SupportedTrimTypes restricts the endpoint to Activity objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Activity = IXVEVO.GARROLOR.SDK.Activity;

namespace IXVEVO.GARROLOR.Service
{
    public class RelinquishActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // Activity is the only accepted type, and the array is rebuilt on each read.
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(RelinquishActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                // A null activity leaves the callback with nothing to do.
                if (trimMainObject != null)
                {
                    trimMainObject.Relinquish();
                }
            });
        }
    }
}
