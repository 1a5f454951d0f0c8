/*
 * Ties consignment issues to the base converter, so a request to create one ends in
 * CreationNotSupportedException.
 */
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class ConsignmentIssueConstructor : BaseTrimMainObjectConverter
    {
        public override BaseObjectTypes TypeToConvert
        {
            get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.ConsignmentIssue; }
        }
    }
}
