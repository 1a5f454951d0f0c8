/*
 * Reads and writes which record tasks are visible on a record type. Both directions walk the full
 * list of record commands from the database and skip any command whose call fails with the
 * disabled-command error code. Any other TrimException still propagates. The update treats the
 * incoming array as the whole visible set, so every command not in it is hidden. For objects that
 * are not record types, the getter returns an empty array and the update does nothing.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Linq;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using CommandDef = IXVEVO.GARROLOR.SDK.CommandDef;
using CommandIds = IXVEVO.GARROLOR.SDK.CommandIds;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;

namespace IXVEVO.GARROLOR.Service
{
    [Api(Description = "Gets or sets a list of visible Records Tasks/Command Ids.")]
    public class VisibleTasksCustomProperty : BaseCustomProperty
    {
        /// <summary>
        /// This is the only error code that the get and update loops absorb. Other codes are
        /// rethrown.
        /// </summary>
        private const int DisabledCommandErrorCode = 33066;

        public override object GetProperty(TrimObject tmo, Database database, IMainObjectRequest request)
        {
            var cidl = new List<CommandIds>();
            RecordType rt = tmo as RecordType;
            // For any other object type, the loop is skipped and an empty array is returned.
            if (rt != null)
            {
                foreach (var commandDef in CommandDef.GetAllCommands(BaseObjectTypes.Record, database))
                {
                    try
                    {
                        if (rt.IsTaskVisible(commandDef.CommandId))
                        {
                            cidl.Add(commandDef.CommandId);
                        }
                    }
                    catch (TrimException ex)
                    {
                        // A command that throws this code is left out of the result, as if it were
                        // hidden.
                        if (ex.ErrorCode != DisabledCommandErrorCode)
                        {
                            throw;
                        }
                    }
                }
            }
            return cidl.ToArray();
        }

        public override void updateProperty(TrimObject tmo, object val, PropertySet request)
        {
            RecordType rt = tmo as RecordType;
            var data = val as CommandIds[];
            // A value that is not an array of CommandIds changes nothing.
            if (rt != null && data != null)
            {
                // This uses the object's own database, while GetProperty uses the database that is
                // passed in.
                foreach (var commandDef in CommandDef.GetAllCommands(BaseObjectTypes.Record, tmo.Database))
                {
                    try
                    {
                        // Each command is set explicitly, so this replaces the set rather than
                        // adding to it. For example, with commands A, B and C and data [B], A and
                        // C become hidden and B visible. Duplicates in data have no effect.
                        rt.SetTaskVisible(commandDef.CommandId, data.Any(cid => cid == commandDef.CommandId));
                    }
                    catch (TrimException ex)
                    {
                        // A command skipped here keeps whatever visibility it had before.
                        if (ex.ErrorCode != DisabledCommandErrorCode)
                        {
                            throw;
                        }
                    }
                }
            }
        }

        public override string PropertyName
        {
            get
            {
                return "VisibleTasks";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is RecordType;
        }

        public override Type Parameters
        {
            get
            {
                return null;
            }
        }
    }
}
