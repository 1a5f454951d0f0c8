/*
 * Prepares a consignment for transfer. Post passes a lambda to the inherited doPost<Consignment>.
 * The lambda requires a log record type and a log container, resolves both in Database and calls
 * PrepareForTransfer with them.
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
    public class PrepareForTransferService : MethodServiceBase, IMainObjectActionService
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

        public object Post(PrepareForTransfer request)
        {
            return doPost<Consignment>(request,
                (trimMainObject) =>
                {
                    // These checks come before the consignment null test, so missing parameters
                    // throw even when no consignment is given. The record type is tested first, so
                    // when both are missing its message is the one reported.
                    if (request.LogRecordType == null)
                        throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database, MessageIds.LogRecordTypeRequired));
                    if (request.LogContainer == null)
                        throw new ParameterRequiredException(TrimApplicationBase.GetMessage(Database, MessageIds.LogContainerRequired));

                    if (trimMainObject != null)
                        trimMainObject.PrepareForTransfer(request.LogRecordType.FindTrimObject(Database) as RecordType, request.LogContainer.FindTrimObject(Database) as Record);
                });
        }

    }
}
