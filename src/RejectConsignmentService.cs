/*
 * Rejects a consignment through its approver: Post passes a lambda to the inherited
 * doPost<ConsignmentApprover> that calls RejectConsignment with the request's ReasonForRejection.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentApprover = IXVEVO.GARROLOR.SDK.ConsignmentApprover;

namespace IXVEVO.GARROLOR.Service
{
    public class RejectConsignmentService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // This is the same approver type used by the approve, reassign and reset services
                // in this set.
                return new BaseObjectTypes[] { BaseObjectTypes.ConsignmentApprover };
            }
        }

        public object Post(RejectConsignment request)
        {
            return doPost<ConsignmentApprover>(request,
                (trimMainObject) =>
                {
                    // The reason is passed straight through, so a null or empty reason reaches
                    // RejectConsignment as it is.
                    if (trimMainObject != null)
                        trimMainObject.RejectConsignment(request.ReasonForRejection);
                });
        }

    }
}
