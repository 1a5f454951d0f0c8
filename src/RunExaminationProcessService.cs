/*
 * Runs the examination process on a consignment: Post passes a lambda to the inherited
 * doPost<Consignment> that calls RunExaminationProcess on the consignment it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Consignment = IXVEVO.GARROLOR.SDK.Consignment;

namespace IXVEVO.GARROLOR.Service
{
    public class RunExaminationProcessService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Consignment };
            }
        }

        public object Post(RunExaminationProcess request)
        {
            // No request fields are read; the action depends only on the object it is given.
            return doPost<Consignment>(request,
                (trimMainObject) =>
                {
                    // A null consignment leads to no call and no exception.
                    if (trimMainObject != null)
                        trimMainObject.RunExaminationProcess();
                });
        }

    }
}
