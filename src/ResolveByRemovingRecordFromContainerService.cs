/*
 * Runs ResolveByRemovingRecordFromContainer on a consignment issue. Post passes a lambda to the
 * inherited doPost<ConsignmentIssue> that calls that method on the issue it receives, with no
 * arguments taken from the request.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentIssue = IXVEVO.GARROLOR.SDK.ConsignmentIssue;

namespace IXVEVO.GARROLOR.Service
{
    public class ResolveByRemovingRecordFromContainerService : MethodServiceBase, IMainObjectActionService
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

        public object Post(ResolveByRemovingRecordFromContainer request)
        {
            return doPost<ConsignmentIssue>(request,
                (trimMainObject) =>
                {
                    // With a null issue nothing is called and nothing is thrown.
                    if (trimMainObject != null)
                        trimMainObject.ResolveByRemovingRecordFromContainer();
                });
        }

    }
}
