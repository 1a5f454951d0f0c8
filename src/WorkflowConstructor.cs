/*
 * Creates a workflow from a template when one is given, optionally with an initiating record.
 * Without a template, it builds a new workflow from the database alone.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel =IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class WorkflowConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.Workflow;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            ServiceModel.Workflow TrimWorkflow = trimObject as ServiceModel.Workflow;
            if (TrimWorkflow.Template != null )
            {
                Record initiator = null;
                // The initiator stays null when none is supplied, and NewWorkflow then receives
                // that null.
                if (TrimWorkflow.Initiator != null) initiator = TrimWorkflow.Initiator.FindOrCreateTrimObject(database) as Record;
                return ((TrimWorkflow.Template.FindOrCreateTrimObject(database))as WorkflowTemplate).NewWorkflow(initiator);
            }

            return new Workflow(database);
        }
    }
}
