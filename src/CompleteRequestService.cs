/*
 * Marks a request as complete by passing a lambda to the inherited doPost<Request> that calls
 * Complete on the request object it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Request = IXVEVO.GARROLOR.SDK.Request;

namespace IXVEVO.GARROLOR.Service
{
    public class CompleteRequestService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
				return new BaseObjectTypes[] {BaseObjectTypes.Request};
            }
        }

        public object Post(CompleteRequest request)
        {
            // Request in the type argument is the SDK type aliased above, not the service request
            // parameter.
            return doPost<Request>(request,
                (trimMainObject) =>
                {
                    // No action is taken when the lambda is handed null.
                    if (trimMainObject != null)
                        trimMainObject.Complete();
                });
        }

    }
}
