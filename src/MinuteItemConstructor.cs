/*
 * Converter for service-model minute items; it supplies only its object type and inherits
 * everything else from BaseTrimMainObjectConverter.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class MinuteItemConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.MinuteItem;
            }
        }
    }
}
