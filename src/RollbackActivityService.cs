/*
 * Rolls a workflow back to an earlier activity. The target activity's id and a reason both come
 * from the request, and only Activity objects are accepted.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Activity = IXVEVO.GARROLOR.SDK.Activity;

namespace IXVEVO.GARROLOR.Service
{
    public class RollbackActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(RollbackActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                if (trimMainObject != null)
                {
                    // activityIdToRollbackTo and reasonForRollback are passed through in that
                    // order. A null activity skips the call.
                    trimMainObject.Rollback(request.activityIdToRollbackTo, request.reasonForRollback);
                }
            });
        }
    }
}
