/*
 * Switches one active audit event on or off for a record type. The event type and the on/off flag
 * both come from the request, and the endpoint accepts only RecordType objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;

namespace IXVEVO.GARROLOR.Service
{
    public class EnableOneActiveAuditEventService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // This one-entry array is rebuilt on every read of the property.
                return new BaseObjectTypes[] { BaseObjectTypes.RecordType };
            }
        }

        public object Post(EnableOneActiveAuditEvent request)
        {
            return doPost(request, (RecordType trimMainObject) =>
            {
                if (trimMainObject != null)
                {
                    // activeAuditEventType selects the event, and isEnabled true enables it while
                    // false disables it. Nothing is called when the record type is null.
                    trimMainObject.EnableOneActiveAuditEvent(request.activeAuditEventType, request.isEnabled);
                }
            });
        }
    }
}
