/*
 * Lists the object types for which a field definition can serve as a search field, by testing
 * every SDK BaseObjectTypes value against it and casting the ones kept to the service model enum.
 */
using System;
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;
using Enum = System.Enum;
namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Gets a list of BaseObjectTypes for which this is a valid search field
    /// </summary>

    [ServiceStack.Api(Description = "Gets a list of BaseObjectTypes for which this is a valid search field")]
    public class CanSearchCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            var result = new List<ServiceModel.BaseObjectTypes>();
            if (tmo is SDK.FieldDefinition)
            {
                var fd = tmo as SDK.FieldDefinition;
                foreach (var enumElement in Enum.GetValues(typeof(SDK.BaseObjectTypes)))
                {
                    var ftype = (SDK.BaseObjectTypes)enumElement;
                    // A type is kept only when the field is used for it and CanSearch, called with
                    // true as its second argument, also agrees.
                    if (
                           ftype != SDK.BaseObjectTypes.Icon // there seems to be some sort of bug in CanSearch for icons TRM-4562
                           && fd.IsUsedForAny(ftype) && fd.CanSearch(ftype, true))
                        result.Add((ServiceModel.BaseObjectTypes)ftype);
                }
            }
            // Objects other than field definitions give an empty array.
            return result.ToArray();
        }

        public override string PropertyName
        {
            get
            {
                return "CanSearch";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is SDK.FieldDefinition;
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
