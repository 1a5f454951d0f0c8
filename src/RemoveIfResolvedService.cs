/*
 * Runs RemoveIfResolved on a consignment issue: Post passes a lambda to the inherited
 * doPost<ConsignmentIssue>, and the lambda calls that method on the issue object it is given.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentIssue = IXVEVO.GARROLOR.SDK.ConsignmentIssue;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveIfResolvedService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.ConsignmentIssue };
            }
        }

        public object Post(RemoveIfResolved request)
        {
            // The lambda reads no fields of the request.
            return doPost<ConsignmentIssue>(request,
                (trimMainObject) =>
                {
                    // A null issue means no call and no exception.
                    if (trimMainObject != null)
                        trimMainObject.RemoveIfResolved();
                });
        }

    }
}
