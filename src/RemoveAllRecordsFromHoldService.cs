/*
 * Removes every record from a hold and reports how many were removed. Post passes a lambda to the
 * inherited doPost<Hold> that calls RemoveAllRecords with the two audit flags. The returned count
 * is kept in a local variable and written into the response after doPost returns.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Hold = IXVEVO.GARROLOR.SDK.Hold;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveAllRecordsFromHoldService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Hold };
            }
        }

        public object Post(RemoveAllRecordsFromHold request)
        {
            long removedCount = 0;
            var output = doPost<Hold>(request,
                (hold) =>
                {
                    removedCount = hold.RemoveAllRecords(request.AddOnlineAuditEntryForEachRecord, request.AddOfflineAuditEntryForEachRecord);
                });

            var response = output as HoldsResponse;
            // The removed count is stored in the first result's AddedCount field.
            if (response != null && response.Results.Count > 0)
                response.Results[0].AddedCount = removedCount;

            return response;
        }

    }
}
