/*
 * Marks a consignment's archivist review as complete: Post passes a lambda to the inherited
 * doPost<Consignment> that calls SetArchivistReviewComplete on the consignment it receives.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Consignment = IXVEVO.GARROLOR.SDK.Consignment;

namespace IXVEVO.GARROLOR.Service
{
    public class SetArchivistReviewCompleteService : MethodServiceBase, IMainObjectActionService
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

        public object Post(SetArchivistReviewComplete request)
        {
            // The lambda takes nothing from the request beyond what doPost uses.
            return doPost<Consignment>(request,
                (trimMainObject) =>
                {
                    // Nothing is set and nothing is thrown for a null consignment.
                    if (trimMainObject != null)
                        trimMainObject.SetArchivistReviewComplete();
                });
        }

    }
}
