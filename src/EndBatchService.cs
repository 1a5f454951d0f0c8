/*
 * Ends a batch on an origin. Post passes a lambda to the inherited doPost<Origin> that requires a
 * BatchIdentifier, resolves it in Database to an OriginHistory and calls EndBatch with it and the
 * totals of records created and records in error.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Origin = IXVEVO.GARROLOR.SDK.Origin;
using OriginHistory = IXVEVO.GARROLOR.SDK.OriginHistory;

namespace IXVEVO.GARROLOR.Service
{
    public class EndBatchService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Origin };
            }
        }

        public object Post(EndBatch request)
        {
            return doPost<Origin>(request,
                (trimMainObject) =>
                {
                    // This check comes before the origin null test, and its exception text is only
                    // the parameter name.
                    if (request.BatchIdentifier == null)
                        throw new ParameterRequiredException("BatchIdentifier");

                    if (trimMainObject != null)
                        trimMainObject.EndBatch(request.BatchIdentifier.FindTrimObject(Database) as OriginHistory, request.TotalRecordsCreated, request.TotalRecordsInError);
                });
        }

    }
}
