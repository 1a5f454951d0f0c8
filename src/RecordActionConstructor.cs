/*
 * Converter for service-model record actions; it supplies only its object type and inherits
 * everything else from BaseTrimMainObjectConverter.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class RecordActionConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.RecordAction;
            }
        }
    }
}
