/*
 * Resets a consignment approver: Post passes a lambda to the inherited doPost<ConsignmentApprover>
 * that calls Reset on the approver object it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentApprover = IXVEVO.GARROLOR.SDK.ConsignmentApprover;

namespace IXVEVO.GARROLOR.Service
{
    public class ResetService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.ConsignmentApprover };
            }
        }

        /// <summary>
        /// Reset here is the request type; the approver's Reset is a separate method.
        /// </summary>
        public object Post(Reset request)
        {
            return doPost<ConsignmentApprover>(request,
                (trimMainObject) =>
                {
                    // Reset is skipped without error for a null approver.
                    if (trimMainObject != null)
                        trimMainObject.Reset();
                });
        }

    }
}
