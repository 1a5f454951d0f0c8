/*
 * Completes a census on a given date. Post passes a lambda to the inherited doPost<Census>, which
 * converts the request's CompletionDate with ToTrimDateTime against Database and calls Complete
 * with the result.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Census = IXVEVO.GARROLOR.SDK.Census;

namespace IXVEVO.GARROLOR.Service
{
    public class CompleteService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Census };
            }
        }

        public object Post(Complete request)
        {
            return doPost<Census>(request,
                (trimMainObject) =>
                {
                    // The date is converted only when a census object has been received.
                    if (trimMainObject != null)
                        trimMainObject.Complete(request.CompletionDate.ToTrimDateTime(Database));
                });
        }

    }
}
