/*
 * Locks a workflow template: Post passes a lambda to the inherited doPost<WorkflowTemplate> that
 * calls Lock on the template object it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using WorkflowTemplate = IXVEVO.GARROLOR.SDK.WorkflowTemplate;

namespace IXVEVO.GARROLOR.Service
{
    public class LockWorkflowTemplateService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.WorkflowTemplate };
            }
        }

        public object Post(LockWorkflowTemplate request)
        {
            // The generic argument sets the lambda's parameter type, so Lock here is the
            // template's method.
            return doPost<WorkflowTemplate>(request,
                (trimMainObject) =>
                {
                    // When the template is null, Lock is not called and no error is raised.
                    if (trimMainObject != null)
                        trimMainObject.Lock();
                });
        }

    }
}
