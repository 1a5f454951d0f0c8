/*
 * Returns the command ids enabled for a main object. It tests either every command defined for the
 * object's type or only a comma-separated subset named in the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.SDK;
using Enum = System.Enum;
namespace IXVEVO.GARROLOR.Service
{
    public class CommandsIdsEnabledCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            IEnumerable<ServiceModel.CommandIds> selectedIDs = null;
            string s;
            // The key is exactly "cid_SelectedIds", since this overload adds no PropertyName
            // prefix.
            if (this.TryGetParameter(request, "cid_SelectedIds", out s))
            {

                // Empty entries between doubled commas are dropped. Parsing is deferred until the
                // loop below enumerates, and an unknown name throws from Enum.Parse at that point.
                selectedIDs = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => (ServiceModel.CommandIds)Enum.Parse(typeof(ServiceModel.CommandIds), id));
            }

            var cids = new List<ServiceModel.CommandIds>();

            if (selectedIDs != null)
            {
                foreach (var cid in selectedIDs)
                {
                    // Each requested id becomes an SDK command definition on the given database
                    // and is kept only if it is enabled for the object.
                    var cd = new SDK.CommandDef((SDK.CommandIds)cid, database);
                    if (cd.IsEnabled(tmo as SDK.TrimMainObject))
                        cids.Add((ServiceModel.CommandIds)cd.CommandId);
                }
            }
            else
            {

                // Without a selection, every command defined for the object's TrimType is tested.
                foreach (SDK.CommandDef cd in SDK.CommandDef.GetAllCommands(tmo.TrimType, database))
                {
                    if (cd.IsEnabled(tmo as SDK.TrimMainObject))
                        cids.Add((ServiceModel.CommandIds)cd.CommandId);
                }
            }
            return cids.ToArray();
        }



        public override string PropertyName
        {
            get
            {
                return "EnabledCommandIds";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            // Offered for main objects only, matching the TrimMainObject cast used in the enabled
            // checks.
            return tmo is SDK.TrimMainObject;
        }

        public override Type Parameters
        {
            get
            {
                return typeof(ServiceModel.CommandsIdsEnabledParameters);
            }
        }

    }
}
