/*
 * Lists the product features activated in a database; the property is offered for database objects
 * only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.SDK;
using Enum = System.Enum;
namespace IXVEVO.GARROLOR.Service
{
    public class DatabaseIsProductFeatureActivatedCustomProperty : BaseCustomProperty
    {
        public override string PropertyName
        {
            get
            {
                return "ActivatedProductFeatures";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is SDK.Database;
        }

        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            var result = new HashSet<IXVEVO.GARROLOR.SDK.ProductFeatures>();
            // Each ProductFeatures value is tested for activation against the database argument,
            // and the HashSet drops repeats when two names share one value.
            foreach (var pfi in Enum.GetValues(typeof(SDK.ProductFeatures)))
            {
                if (database.IsProductFeatureActivated((SDK.ProductFeatures)pfi))
                    result.Add((SDK.ProductFeatures)pfi);
            }
            return result.ToArray();
        }
    }
}
