/*
 * Reverses completion of one record action. The owning record runs UncompleteAction for the
 * action's Uri and is then saved. SupportedTrimTypes restricts the service to record actions.
 */
using System;
using System.Collections.Generic;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.ServiceAPI.Model;
using IXVEVO.GARROLOR.ServiceModel;

using ServiceStack;
using Throw = IXVEVO.GARROLOR.Framework.Services.Util.Throw;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;

namespace IXVEVO.GARROLOR.Service
{
    public class UncompleteRecordActionService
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

        public object Post(UncompleteRecordAction request)
        {
            return this.doPost<SDK.RecordAction>(
                request,
                recordAction =>
                {
                    var record = recordAction.Record;
                    // The change goes through the record rather than the action object, and Save
                    // comes after it so the record is written.
                    record.UncompleteAction(recordAction.Uri);
                    record.Save();
                } );
        }
    }

}
