/*
 * Returns the identifiers of every record command enabled for an action chosen by the request. The
 * optional SelectedRecordAction parameter is parsed as a long through a database manager; when it
 * is absent the action stays 0. Each command defined for the Record object type is tested against
 * the record, and the enabled ones are collected into an array.
 */
using IXVEVO.GARROLOR.SDK;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Service
{

    [ServiceStack.Api("All Action Command Ids available for the specified Action on this Record.")]
    public class EnabledActionCommandIdsCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            // IsUsedFor limits this property to records, so the cast is expected to succeed.
            var record = tmo as Record;
            ITrimDatabaseManager dbManager = new TrimDatabaseManager(tmo.Database);

            List<global::IXVEVO.GARROLOR.ServiceModel.CommandIds> cmdId = new List<global::IXVEVO.GARROLOR.ServiceModel.CommandIds>();
            long selectedAction = 0;
            object outVal;
            if (TryGetParameter(request, "SelectedRecordAction", typeof(long), dbManager, out outVal))
            {
               selectedAction = (long)outVal;
            }
            foreach (CommandDef def in CommandDef.GetAllCommands(BaseObjectTypes.Record, database))
            {
                if (record.IsActionCommandEnabled(def, selectedAction))
                {
                    // The SDK command id is cast by number to the service-model CommandIds enum.
                    cmdId.Add((ServiceModel.CommandIds)def.CommandId);
                }
            }

            return cmdId.ToArray();
        }

        public override string PropertyName
        {
            get { return "EnabledActionCommandIds"; }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is Record;
        }

        public override System.Type Parameters
        {
            get
            {
                return typeof(ServiceModel.EnabledActionCommandIdsParameters);
            }
            
        }

    }
}
