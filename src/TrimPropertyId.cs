/*
 * Identifies a requested property by a built-in property id and a name, where an id of zero means
 * the name is not a built-in property.
 */
using IXVEVO.GARROLOR.ServiceModel;
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
    public class TrimPropertyId
    {
        public IXVEVO.GARROLOR.SDK.PropertyIds PropertyId { get; private set; }
        public String PropertyName { get; private set; }

        /// <summary>
        /// The service-model id is cast by numeric value onto the SDK enum.
        /// </summary>
        public static implicit operator TrimPropertyId(IXVEVO.GARROLOR.ServiceModel.PropertyIds propertyId) {
            return new TrimPropertyId((IXVEVO.GARROLOR.SDK.PropertyIds)propertyId);
        }

        public TrimPropertyId(String propName, IXVEVO.GARROLOR.SDK.BaseObjectTypes trimType) {

            PropertyId = propName.ToPropertyId(trimType);
            // A known name takes the enum's own spelling; an unknown one keeps the given text, to
            // be used as a custom property or field name.
            if (PropertyId != 0) {
                PropertyName = PropertyId.ToString();
            }
            else {
                PropertyName = propName;
            }
        }

        public TrimPropertyId(IXVEVO.GARROLOR.SDK.PropertyIds propId) {
            PropertyId = propId;
            PropertyName = propId.ToString();
        }

        public override string ToString()
        {
            if(!string.IsNullOrEmpty(PropertyName))
            {
                return PropertyName;
            }
            else
            {
                return PropertyId.ToString();
            }
        }
    }
}
