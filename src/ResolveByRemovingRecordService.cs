/*
 * Runs ResolveByRemovingRecord on a consignment issue: Post passes a lambda to the inherited
 * doPost<ConsignmentIssue> that calls that method on the issue it is given.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentIssue = IXVEVO.GARROLOR.SDK.ConsignmentIssue;

namespace IXVEVO.GARROLOR.Service
{
    public class ResolveByRemovingRecordService : MethodServiceBase, IMainObjectActionService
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

        public object Post(ResolveByRemovingRecord request)
        {
            // This differs from the container variant in this set only in the method it calls.
            return doPost<ConsignmentIssue>(request,
                (trimMainObject) =>
                {
                    // A null issue is skipped without error.
                    if (trimMainObject != null)
                        trimMainObject.ResolveByRemovingRecord();
                });
        }

    }
}
