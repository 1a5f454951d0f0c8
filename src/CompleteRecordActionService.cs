/*
 * Completes one record action. doPost resolves the request to an SDK.RecordAction and passes it to
 * a callback, which has the action's owning record complete it on a chosen date and then saves the
 * record. SupportedTrimTypes advertises only record actions.
 */
using System;
using System.Collections.Generic;


using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.ServiceModel;

using ServiceStack;
using Throw = IXVEVO.GARROLOR.Framework.Services.Util.Throw;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;

namespace IXVEVO.GARROLOR.Service
{
    public class CompleteRecordActionService
        : MethodServiceBase,
            IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new[] { BaseObjectTypes.RecordAction };
            }
        }

        public object Post(CompleteRecordAction request)
        {
            return this.doPost<SDK.RecordAction>(
                request,
                recordAction =>
                    {
                        var record = recordAction.Record;

                        // This starts as a newly constructed date, so a missing or cleared
                        // CompletionDate still yields a value. The null test runs first, so
                        // IsClear is never read on a null date.
                        ServiceModel.TrimDateTime completedOn = new ServiceModel.TrimDateTime();
                        if( request.CompletionDate != null )
                            if( !request.CompletionDate.IsClear )
                                completedOn = request.CompletionDate;

                        // The action is completed through its record, identified by Uri, and Save
                        // follows so the change is written.
                        record.CompleteAction(recordAction.Uri, completedOn.ToTrimDateTime(this.Database), request.CompletePrevious);
                        record.Save();
                    });
        }
    }

}
