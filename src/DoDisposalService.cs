/*
 * Carries out disposal of a consignment. Post passes a lambda to the inherited
 * doPost<Consignment>. The lambda first requires both a log record type and a log container, then
 * looks each one up in Database and calls DoDisposal with them and the DeleteRecordMetadata flag.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Consignment = IXVEVO.GARROLOR.SDK.Consignment;
using Record = IXVEVO.GARROLOR.SDK.Record;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;

namespace IXVEVO.GARROLOR.Service
{
    public class DoDisposalService : MethodServiceBase, IMainObjectActionService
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

        public object Post(DoDisposal request)
        {
            return doPost<Consignment>(request,
                (trimMainObject) =>
                {
                    // Both parameters are checked before the consignment null test, so a missing
                    // one throws even when there is no consignment. The record type is checked
                    // first, so when both are missing the error reports the record type.
                    if (request.LogRecordType == null)
                        throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database, MessageIds.LogRecordTypeRequired));
                    if (request.LogContainer == null)
                        throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database, MessageIds.LogContainerRequired));

                    if (trimMainObject != null)
                        trimMainObject.DoDisposal(request.DeleteRecordMetadata, request.LogRecordType.FindTrimObject(Database) as RecordType, request.LogContainer.FindTrimObject(Database) as Record);
                });
        }

    }
}
