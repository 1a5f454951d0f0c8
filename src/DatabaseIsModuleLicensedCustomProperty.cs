/*
 * Lists the license modules enabled for a database; the property is offered for database objects
 * only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.SDK;
using Enum = System.Enum;
namespace IXVEVO.GARROLOR.Service
{
    public class DatabaseIsModuleLicensedCustomProperty : BaseCustomProperty
    {
        public override string PropertyName
        {
            get
            {
                return "LicensedModules";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is SDK.Database;
        }

        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            var result = new HashSet<IXVEVO.GARROLOR.SDK.LicenseTypes>();
            // Each LicenseTypes value is tested against the database argument, and the HashSet
            // drops repeats when two names share one value.
            foreach (var pfi in Enum.GetValues(typeof(SDK.LicenseTypes)))
            {
                if (database.IsModuleLicensed((SDK.LicenseTypes)pfi))
                    result.Add((SDK.LicenseTypes)pfi);
            }
            return result.ToArray();
        }
    }
}
