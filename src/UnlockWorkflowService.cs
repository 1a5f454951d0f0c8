/*
 * Unlocks a workflow: Post passes a lambda to the inherited doPost<Workflow> that calls Unlock on
 * the workflow object it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Workflow = IXVEVO.GARROLOR.SDK.Workflow;

namespace IXVEVO.GARROLOR.Service
{
    public class UnlockWorkflowService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // The workflow type is the only kind this service declares.
                return new BaseObjectTypes[] { BaseObjectTypes.Workflow };
            }
        }

        public object Post(UnlockWorkflow request)
        {
            return doPost<Workflow>(request,
                (trimMainObject) =>
                {
                    // A null workflow means Unlock is never called.
                    if (trimMainObject != null)
                        trimMainObject.Unlock();
                });
        }

    }
}
