/*
 * Confirms a consignment rejection: Post passes a lambda to the inherited
 * doPost<ConsignmentRejection> that calls Confirm on the rejection object it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentRejection = IXVEVO.GARROLOR.SDK.ConsignmentRejection;

namespace IXVEVO.GARROLOR.Service
{
    public class ConfirmConsignmentRejectionService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.ConsignmentRejection };
            }
        }

        public object Post(ConfirmConsignmentRejection request)
        {
            // The result of doPost is returned as is.
            return doPost<ConsignmentRejection>(request,
                (trimMainObject) =>
                {
                    // Nothing happens for a null rejection object, and no exception is raised
                    // here.
                    if (trimMainObject != null)
                        trimMainObject.Confirm();
                });
        }

    }
}
