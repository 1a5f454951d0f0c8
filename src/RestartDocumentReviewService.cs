/*
 * Restarts the document review of a record. Post passes doPost a callback that calls
 * RestartDocumentReview with two request flags, and SupportedTrimTypes limits the endpoint to
 * Record objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class RestartDocumentReviewService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Record };
            }
        }

        public object Post(RestartDocumentReview request)
        {
            // The type argument Record gives the untyped lambda parameter its type.
            return doPost<Record>(request, trimMainObject =>
            {
                if (trimMainObject != null)
                {
                    // SetToReviewed and ClearReviewerFlags are passed in that order. A null record
                    // skips the call.
                    trimMainObject.RestartDocumentReview(request.SetToReviewed, request.ClearReviewerFlags);
                }
            });
        }
    }
}
