/*
 * Approves a consignment through its approver: Post passes a lambda to the inherited
 * doPost<ConsignmentApprover> that calls ApproveConsignment on the approver it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentApprover = IXVEVO.GARROLOR.SDK.ConsignmentApprover;

namespace IXVEVO.GARROLOR.Service
{
    public class ApproveConsignmentService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // This one entry is the only object type this action applies to.
                return new BaseObjectTypes[] { BaseObjectTypes.ConsignmentApprover };
            }
        }

        public object Post(ApproveConsignment request)
        {
            return doPost<ConsignmentApprover>(request,
                (trimMainObject) =>
                {
                    // A null approver is skipped without error, so nothing is approved.
                    if (trimMainObject != null)
                        trimMainObject.ApproveConsignment();
                });
        }

    }
}
