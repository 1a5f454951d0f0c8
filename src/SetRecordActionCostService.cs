/*
 * Sets the cost of one record action. The action's owning record receives the new cost for that
 * action's Uri and is then saved. Only record actions are advertised.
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
    public class SetRecordActionCostService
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

        public object Post(SetRecordActionCost request)
        {
            return this.doPost<SDK.RecordAction>(
                request,
                recordAction =>
                {
                    var record = recordAction.Record;
                    // newCost is explicitly cast to TrimCurrency, so that conversion decides the
                    // amount passed on. Save follows so the change persists on the record.
                    record.SetActionCost(recordAction.Uri, (TrimCurrency)request.newCost );
                    record.Save();
                } );
        }
    }

}
