/*
 * Ties agenda items to the base converter, so creating one ends in CreationNotSupportedException.
 */
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class AgendaItemConstructor : BaseTrimMainObjectConverter
    {
        public override BaseObjectTypes TypeToConvert
        {
            get { return BaseObjectTypes.AgendaItem; }
        }
    }
}
