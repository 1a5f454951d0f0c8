/*
 * Declares the POST action requests on workflow activities, workflows and workflow templates, each
 * routed as "/<Type>/{Id}/<Action>". The BaseMainObjectMethod constructor reads the route's first
 * segment, so "/Activity/{Id}/StartActivity" gives TrimType Activity when that enum parse
 * succeeds. ServiceStack binds {Id} to Id. MainActionRoute marks each type as an action that can
 * also run on the object after the object is saved, and IReturn names the response a typed client
 * gets back.
 */
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    [Route("/Activity/{Id}/AcquireActivity", "POST")]
    [MainActionRoute]
    public class AcquireActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
    }

    [Route("/Activity/{Id}/AuthorizeActivity", "POST")]
    [MainActionRoute]
    public class AuthorizeActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
    }

    [Route("/Activity/{Id}/CompleteActivity", "POST")]
    [MainActionRoute]
    public class CompleteActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
    }

    [Route("/Activity/{Id}/ReassignActivity", "POST")]
    [MainActionRoute]
    public class ReassignActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
        /// <summary>
        /// Only Id is in the route path, so this and the other added parameters in this file come
        /// from the posted body or query string.
        /// </summary>
        public LocationRef newAssignee { get; set; }
    }

    [Route("/Activity/{Id}/RejectActivity", "POST")]
    [MainActionRoute]
    public class RejectActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
        public string reasonForRejection { get; set; }
    }

    [Route("/Activity/{Id}/RelinquishActivity", "POST")]
    [MainActionRoute]
    public class RelinquishActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
    }

    [Route("/Activity/{Id}/ResumeActivity", "POST")]
    [MainActionRoute]
    public class ResumeActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
    }

    [Route("/Activity/{Id}/RollbackActivity", "POST")]
    [MainActionRoute]
    public class RollbackActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
        /// <summary>
        /// The earlier activity is given as a plain long Uri, not as a reference object like the
        /// LocationRef of ReassignActivity.
        /// </summary>
        public long activityIdToRollbackTo { get; set; }

        public string reasonForRollback { get; set; }
    }

    [Route("/Activity/{Id}/StartActivity", "POST")]
    [MainActionRoute]
    public class StartActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
    }

    [Route("/Activity/{Id}/SuspendActivity", "POST")]
    [MainActionRoute]
    public class SuspendActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
        public string reasonForSuspension { get; set; }

        public int durationOfSuspension { get; set; }
    }

    [Route("/Activity/{Id}/UncompleteActivity", "POST")]
    [MainActionRoute]
    public class UncompleteActivity : BaseMainObjectMethod, IReturn<ActivitiesResponse>
    {
        public string Reason { get; set; }
    }

    /// <summary>
    /// From here the first route segment is Workflow or WorkflowTemplate, so TrimType follows it,
    /// and the response types change to match.
    /// </summary>
    [Route("/Workflow/{Id}/LockWorkflow", "POST")]
    [MainActionRoute]
    public class LockWorkflow : BaseMainObjectMethod, IReturn<WorkflowsResponse>
    {
    }

    [Route("/Workflow/{Id}/UnlockWorkflow", "POST")]
    [MainActionRoute]
    public class UnlockWorkflow : BaseMainObjectMethod, IReturn<WorkflowsResponse>
    {
    }

    [Route("/WorkflowTemplate/{Id}/LockWorkflowTemplate", "POST")]
    [MainActionRoute]
    public class LockWorkflowTemplate : BaseMainObjectMethod, IReturn<WorkflowTemplatesResponse>
    {
    }

    [Route("/WorkflowTemplate/{Id}/UnlockWorkflowTemplate", "POST")]
    [MainActionRoute]
    public class UnlockWorkflowTemplate : BaseMainObjectMethod, IReturn<WorkflowTemplatesResponse>
    {
    }
}
