/*
 * Names a property either by a PropertyIds value or by a field name, with implicit conversions
 * from both. ToString returns the enum name when it is non-default and the field name otherwise.
 */
using IXVEVO.GARROLOR.SDK;
using System.Linq;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service
{
    public class PropertySelector
    {
        private PropertyIds _propertyId;
        private string _fieldName;

        public PropertySelector(PropertyIds propertyId)
        {
            _propertyId = propertyId;
        }

        public static implicit operator PropertySelector(PropertyIds propertyId)
        {
            return new PropertySelector(propertyId);
        }


        // This constructor is for unambiguous field names, like RecordNumber that comes from record.
        public PropertySelector(string fieldName)
        {
            _fieldName = fieldName;
        }

        /// <summary>
        /// Only the field name is stored, so ToString returns it.
        /// </summary>
        public PropertySelector(string fieldName,params PropertyIds[] propertyIds)
        {
            _fieldName = fieldName;
        }
        
        public static implicit operator PropertySelector(string fieldName)
        {
            return new PropertySelector(fieldName);
        }

        public override string ToString()
        {
            // The default enum value counts as unset, so a selector built from that value returns
            // null.
            if (_propertyId != default(PropertyIds))
            {
                return _propertyId.ToString();
            }
            return _fieldName;
        }
    }
}
