/*
 * Completes the transfer of a consignment. Post passes a lambda to the inherited
 * doPost<Consignment> that calls CompleteTransfer with the DeleteRecordMetadata flag and the
 * received date, converted through ToTrimDateTime against Database.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Consignment = IXVEVO.GARROLOR.SDK.Consignment;

namespace IXVEVO.GARROLOR.Service
{
    public class CompleteTransferService : MethodServiceBase, IMainObjectActionService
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

        public object Post(CompleteTransfer request)
        {
            return doPost<Consignment>(request,
                (trimMainObject) =>
                {
                    // A null consignment skips both the date conversion and the transfer.
                    if (trimMainObject != null)
                        trimMainObject.CompleteTransfer(request.DeleteRecordMetadata, request.DateTimeConsignmentReceived.ToTrimDateTime(Database));
                });
        }

    }
}
