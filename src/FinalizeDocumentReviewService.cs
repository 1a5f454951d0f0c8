/*
 * Finalizes the document review of a record. The callback sets the record's review state to Final
 * and then calls SetAsFinal, and SupportedTrimTypes limits the endpoint to Record objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using DocumentReviewStates = IXVEVO.GARROLOR.SDK.DocumentReviewStates;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class FinalizeDocumentReviewService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // Record is the only accepted type, and the array is new on each read.
                return new BaseObjectTypes[] { BaseObjectTypes.Record };
            }
        }

        public object Post(FinalizeDocumentReview request)
        {
            return doPost(request, (Record record) =>
            {
                // ReviewState is set to Final before SetAsFinal runs, so SetAsFinal sees the
                // record already in the Final state.
                record.ReviewState = DocumentReviewStates.Final;
                // The request's PurgeOldRevisions flag is passed through unchanged.
                record.SetAsFinal(request.PurgeOldRevisions);
            });
        }
    }
}
