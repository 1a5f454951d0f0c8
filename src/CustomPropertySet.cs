/*
 * A value type pairing two settable strings, ObjectPropertySets and ObjectProperties.
 */
namespace IXVEVO.GARROLOR.Service
{
    public struct CustomPropertySet
    {
        public string ObjectPropertySets { get; set; }

        public string ObjectProperties { get; set; }
    }
}
