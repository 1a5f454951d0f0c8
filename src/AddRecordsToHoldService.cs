/*
 * Adds records picked by a selection string to a hold and reports how many were added. Post gives
 * the request and a lambda to the inherited doPost<Hold>. The lambda calls AddRecords with the
 * selection and the two audit flags and keeps the returned count in a local variable, which is
 * copied into the response after doPost returns.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Hold = IXVEVO.GARROLOR.SDK.Hold;

namespace IXVEVO.GARROLOR.Service
{
    public class AddRecordsToHoldService : MethodServiceBase, IMainObjectActionService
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

        public object Post(AddRecordsToHold request)
        {
            long addedCount = 0;
            var output = doPost<Hold>(request,
                (hold) =>
                {
                    addedCount = hold.AddRecords(request.RecordSelectionString, request.AddOnlineAuditEntryForEachRecord, request.AddOfflineAuditEntryForEachRecord);
                });

            var response = output as HoldsResponse;
            // Only the first result gets the count, and only when a HoldsResponse with at least
            // one result comes back.
            if (response != null && response.Results != null && response.Results.Count > 0)
                response.Results[0].AddedCount = addedCount;

            return response;
        }

    }
}
