/*
 * Resets the synchronization flag of a SharePointItem object. Post passes a lambda to the
 * inherited doPost<SharePointItem>, and the lambda calls ResetSynchronizationFlag on the item it
 * is given.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using SharePointItem = IXVEVO.GARROLOR.SDK.SharePointItem;

namespace IXVEVO.GARROLOR.Service
{
    public class ResetSynchronizationFlagService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.SharePointItem };
            }
        }

        public object Post(ResetSynchronizationFlag request)
        {
            // The lambda uses no request fields.
            return doPost<SharePointItem>(request,
                (trimMainObject) =>
                {
                    // A null item gets no call and no error.
                    if (trimMainObject != null)
                        trimMainObject.ResetSynchronizationFlag();
                });
        }

    }
}
