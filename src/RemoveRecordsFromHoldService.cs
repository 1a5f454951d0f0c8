/*
 * Removes records picked by a selection string from a hold and reports the count. Post passes a
 * lambda to the inherited doPost<Hold> that calls RemoveRecords with the selection and the two
 * audit flags. The result is stored in a local variable that is copied into the response
 * afterwards.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Hold = IXVEVO.GARROLOR.SDK.Hold;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveRecordsFromHoldService : MethodServiceBase, IMainObjectActionService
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

        public object Post(RemoveRecordsFromHold request)
        {
            long removedCount = 0;
            var output = doPost<Hold>(request,
                (hold) =>
                {
                    removedCount = hold.RemoveRecords(request.RecordSelectionString, request.AddOnlineAuditEntryForEachRecord, request.AddOfflineAuditEntryForEachRecord);
                });

            var response = output as HoldsResponse;
            // The removed count goes into AddedCount of the first result, and only when a
            // HoldsResponse with results comes back.
            if (response != null && response.Results != null && response.Results.Count > 0)
                response.Results[0].AddedCount = removedCount;

            return response;
        }

    }
}
