/*
 * Ties history entries to the base converter, so creating one ends in
 * CreationNotSupportedException.
 */
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class HistoryConstructor : BaseTrimMainObjectConverter
    {
        public override BaseObjectTypes TypeToConvert
        {
            get { return BaseObjectTypes.History; }
        }
    }
}
