/*
 * Reassigns one record action to a new location. After checking that the request names an
 * assignee, the action's owning record reassigns the action by Uri and is then saved. Only record
 * actions are advertised as supported.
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
    public class ReassignRecordActionService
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

        public object Post(ReassignRecordAction request)
        {
            return this.doPost<SDK.RecordAction>(
                request,
                recordAction =>
                    {
                        // This check runs before any lookup or change, so a missing assignee
                        // leaves the record untouched. The error text is fetched from the
                        // database's message set.
                        if (request.NewAssignee == null)
                        {
                            throw new ParameterRequiredException(TrimApplicationBase.GetMessage(this.Database, MessageIds.ErrRequestLocReq));
                        }

                        var record = recordAction.Record;
                        // The as cast yields null, not an exception, when the object found is not
                        // a Location.
                        var newAssignee = request.NewAssignee.FindTrimObject(this.Database) as SDK.Location;

                        record.ReassignAction(recordAction.Uri, newAssignee);

                        record.Save();
                    } );
        }
    }

}
