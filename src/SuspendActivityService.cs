/*
 * Suspends a workflow activity. The reason and the length of the suspension both come from the
 * request, and SupportedTrimTypes limits the endpoint to Activity objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Activity = IXVEVO.GARROLOR.SDK.Activity;

namespace IXVEVO.GARROLOR.Service
{
    public class SuspendActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(SuspendActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                if (trimMainObject != null)
                {
                    // reasonForSuspension and durationOfSuspension are passed through in that
                    // order. A null activity skips the call.
                    trimMainObject.Suspend(request.reasonForSuspension, request.durationOfSuspension);
                }
            });
        }
    }
}
