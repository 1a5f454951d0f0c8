/*
 * Turns on every active audit event for a record type. Post gives doPost a callback that calls
 * EnableAllActiveAuditEvents on the RecordType it receives, and the endpoint accepts only
 * RecordType objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;

namespace IXVEVO.GARROLOR.Service
{
    public class EnableAllActiveAuditEventsService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // A new single-element array is returned on each read.
                return new BaseObjectTypes[] { BaseObjectTypes.RecordType };
            }
        }

        public object Post(EnableAllActiveAuditEvents request)
        {
            return doPost(request, (RecordType trimMainObject) =>
            {
                // A null record type skips the call. The request itself carries no other values,
                // since no request fields are read here.
                if (trimMainObject != null)
                {
                    trimMainObject.EnableAllActiveAuditEvents();
                }
            });
        }
    }
}
