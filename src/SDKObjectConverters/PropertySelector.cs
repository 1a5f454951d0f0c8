/*
 * Holds either a property id or a field name, so a caller can select a property either way. The
 * implicit conversions let a bare id or string be passed wherever a selector is expected. ToString
 * gives the id's enum name when an id is set, and otherwise the field name.
 */
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;
using IXVEVO.GARROLOR.ServiceModel;

using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.SDKObjectConverters
{
    /// <summary>
    /// Is a definition of a property selector, by property id or by field name.
    /// </summary>
    public class PropertySelector
    {
        IXVEVO.GARROLOR.SDK.PropertyIds _propertyId;
        string _fieldName;


        public PropertySelector(IXVEVO.GARROLOR.SDK.PropertyIds propertyId)
        {
            _propertyId = propertyId;
        }

        public static implicit operator PropertySelector(IXVEVO.GARROLOR.SDK.PropertyIds propertyId)
        {
            return new PropertySelector(propertyId);
        }

        public PropertySelector(string fieldName)
        {
            _fieldName = fieldName;
        }

        public PropertySelector(string fieldName, params IXVEVO.GARROLOR.SDK.PropertyIds[] propertyIds)
        {
            _fieldName = fieldName;
        }

        public static implicit operator PropertySelector(string fieldName)
        {
            return new PropertySelector(fieldName);
        }


        public override string ToString()
        {
            // A zero id counts as unset, so a selector built from a field name returns _fieldName.
            // A selector built from an id whose value is zero also falls through here and returns
            // _fieldName, which is then null.
            if (_propertyId != 0) // could be implicit;
                return _propertyId.ToString();

            return _fieldName;
        }
    }
}
