/*
 * Rejects a workflow activity and records a reason. Post hands doPost a callback that passes the
 * request's reasonForRejection to Reject, and only Activity objects are accepted.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Activity = IXVEVO.GARROLOR.SDK.Activity;

namespace IXVEVO.GARROLOR.Service
{
    public class RejectActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // A new one-element array is returned on every read.
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(RejectActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                if (trimMainObject != null)
                {
                    // The reason is passed through as given. Nothing is called when the activity
                    // is null.
                    trimMainObject.Reject(request.reasonForRejection);
                }
            });
        }
    }
}
