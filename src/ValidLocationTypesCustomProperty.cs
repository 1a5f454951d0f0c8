/*
 * A read-only custom property that reports which location types a field definition accepts. It
 * tests every value of the LocationType enum against the field definition and collects the ones it
 * reports as valid. IsUsedFor limits the property to FieldDefinition objects, so GetProperty is
 * written for those alone.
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
using Enum = System.Enum;
using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;
using LocationType = IXVEVO.GARROLOR.SDK.LocationType;

namespace IXVEVO.GARROLOR.Service
{
    [Api(Description = "Gets a list of LocationTypes accepted by this FieldDefinition.")]
    public class ValidLocationTypesCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, IMainObjectRequest request)
        {
            // The cast succeeds for the objects IsUsedFor accepts; any other object gives null
            // here.
            var fieldDefinition = tmo as FieldDefinition;
            List<LocationType> li = new List<LocationType>();

            // Enum.GetValues yields the values in order of their underlying numbers, so the result
            // keeps that order.
            foreach (LocationType locationType in Enum.GetValues(typeof(LocationType)))
            {
                    if (fieldDefinition.IsLocationTypeValid(locationType))
                    {
                        li.Add(locationType);
                    }

            }

            // If no type is valid, the result is an empty array, not null.
            return li.ToArray();
        }

        /// <summary>
        /// Because this is true, the class has no updateProperty override.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return true;
            }
        }

        public override string PropertyName
        {
            get
            {
                return "ValidLocationTypes";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is FieldDefinition;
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
