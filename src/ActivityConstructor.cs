/*
 * Builds a new SDK activity by asking its owning template or workflow to create it, preferring a
 * template when both are set and failing when neither is. A given parent activity id makes the
 * result a sub-activity of that parent.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.ServiceModel.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using WorkflowTemplate = IXVEVO.GARROLOR.SDK.WorkflowTemplate;

namespace IXVEVO.GARROLOR.Service
{
	public class ActivityConstructor : BaseTrimMainObjectConverter
	{
		public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes TypeToConvert
		{
			get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Activity; }
		}

		public override IXVEVO.GARROLOR.SDK.TrimMainObject Construct(Database database, TrimObject trimObject)
		{
			var activity = trimObject as IXVEVO.GARROLOR.ServiceModel.Activity;

			// Template is checked first, so a request carrying both a template and a workflow gets
			// a template activity.
			if (activity.Template != null)
			{
				var upper = new WorkflowTemplate(database, activity.Template.Uri);
				// Both the wrapper and its inner value must be present; an absent wrapper or an
				// empty inner value means a top-level activity.
				if (activity.ParentActivityId != null && activity.ParentActivityId.Value.HasValue)
				{
					var parentActivity = upper.FindActivityById(activity.ParentActivityId.Value.Value);
					// An id not found in this container stops construction with an
					// ApplicationException naming the id.
					if (parentActivity == null)
					{
						throw new System.ApplicationException(string.Format("Unable to find activity {0}.", activity.ParentActivityId.Value));
					}
					return parentActivity.NewSubActivity();                    
				}
				return upper.NewActivity();
			}
			else if (activity.Workflow != null)
			{
				var upper = new IXVEVO.GARROLOR.SDK.Workflow(database, activity.Workflow.Uri);
				if (activity.ParentActivityId != null && activity.ParentActivityId.Value.HasValue)
				{
					var parentActivity = upper.FindActivityById(activity.ParentActivityId.Value.Value);
					if (parentActivity == null)
					{
						throw new System.ApplicationException(string.Format("Unable to find activity {0}.", activity.ParentActivityId.Value));
					}
					return parentActivity.NewSubActivity();
				}
				return upper.NewActivity();
			}
			else
			{
				throw new ObjectRequiredException(database, IXVEVO.GARROLOR.SDK.BaseObjectTypes.WorkflowTemplate, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)trimObject.TrimType);
			}
		}
	}
}
