/*
 * Declares the POST action requests on consignments and on their approvers, issues and rejections.
 * The base constructor turns each route's first segment into TrimType, as Consignment in
 * "/Consignment/{Id}/DoDisposal" or ConsignmentApprover in "/ConsignmentApprover/{Id}/Reset", and
 * {Id} names the object. Each request's IReturn type matches that first segment, so an approver
 * action answers with approvers, not consignments. The added properties come from the request
 * body.
 */
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    [Route("/Consignment/{Id}/CompleteTransfer", "POST")]
    [MainActionRoute]
    public class CompleteTransfer : BaseMainObjectMethod, IReturn<ConsignmentsResponse>
    {
        /// <summary>
        /// DeleteRecordMetadata also appears on DoDisposal. Neither class derives from the other,
        /// so each request carries its own copy.
        /// </summary>
        public bool DeleteRecordMetadata { get; set; }

        public TrimDateTime DateTimeConsignmentReceived { get; set; }
    }

    [Route("/Consignment/{Id}/DoDisposal", "POST")]
    [MainActionRoute]
    public class DoDisposal : BaseMainObjectMethod, IReturn<ConsignmentsResponse>
    {
        /// <summary>
        /// LogRecordType and LogContainer are given as references, the same pair that
        /// PrepareForTransfer takes.
        /// </summary>
        public RecordTypeRef LogRecordType { get; set; }

        public RecordRef LogContainer { get; set; }

        public bool DeleteRecordMetadata { get; set; }
    }

    [Route("/Consignment/{Id}/PrepareForTransfer", "POST")]
    [MainActionRoute]
    public class PrepareForTransfer : BaseMainObjectMethod, IReturn<ConsignmentsResponse>
    {
        public RecordTypeRef LogRecordType { get; set; }

        public RecordRef LogContainer { get; set; }
    }

    [Route("/Consignment/{Id}/RemoveRecord", "POST")]
    [MainActionRoute]
    public class RemoveRecord : BaseMainObjectMethod, IReturn<ConsignmentsResponse>
    {
        /// <summary>
        /// The record is named by reference, while the consignment it leaves is the route's {Id}.
        /// </summary>
        public RecordRef RecordToRemove { get; set; }
    }

    [Route("/Consignment/{Id}/RunExaminationProcess", "POST")]
    [MainActionRoute]
    public class RunExaminationProcess : BaseMainObjectMethod, IReturn<ConsignmentsResponse>
    {
    }

    [Route("/Consignment/{Id}/SetArchivistReviewComplete", "POST")]
    [MainActionRoute]
    public class SetArchivistReviewComplete : BaseMainObjectMethod, IReturn<ConsignmentsResponse>
    {
    }

    [Route("/ConsignmentApprover/{Id}/ApproveConsignment", "POST")]
    [MainActionRoute]
    public class ApproveConsignment : BaseMainObjectMethod, IReturn<ConsignmentApproversResponse>
    {
    }

    /// <summary>
    /// Reassign and Reset are tied to ConsignmentApprover only by their routes, because the class
    /// names carry no type prefix.
    /// </summary>
    [Route("/ConsignmentApprover/{Id}/Reassign", "POST")]
    [MainActionRoute]
    public class Reassign : BaseMainObjectMethod, IReturn<ConsignmentApproversResponse>
    {
        public LocationRef NewApprover { get; set; }
    }

    [Route("/ConsignmentApprover/{Id}/RejectConsignment", "POST")]
    [MainActionRoute]
    public class RejectConsignment : BaseMainObjectMethod, IReturn<ConsignmentApproversResponse>
    {
        public string ReasonForRejection { get; set; }
    }

    [Route("/ConsignmentApprover/{Id}/Reset", "POST")]
    [MainActionRoute]
    public class Reset : BaseMainObjectMethod, IReturn<ConsignmentApproversResponse>
    {
    }

    /// <summary>
    /// The three issue actions post no parameters: the issue named by {Id} is all they carry.
    /// </summary>
    [Route("/ConsignmentIssue/{Id}/RemoveIfResolved", "POST")]
    [MainActionRoute]
    public class RemoveIfResolved : BaseMainObjectMethod, IReturn<ConsignmentIssuesResponse>
    {
    }

    [Route("/ConsignmentIssue/{Id}/ResolveByRemovingRecord", "POST")]
    [MainActionRoute]
    public class ResolveByRemovingRecord : BaseMainObjectMethod, IReturn<ConsignmentIssuesResponse>
    {
    }

    [Route("/ConsignmentIssue/{Id}/ResolveByRemovingRecordFromContainer", "POST")]
    [MainActionRoute]
    public class ResolveByRemovingRecordFromContainer : BaseMainObjectMethod, IReturn<ConsignmentIssuesResponse>
    {
    }

    /// <summary>
    /// Cancel and confirm act on the rejection object named by {Id}, and both answer with
    /// ConsignmentRejectionsResponse.
    /// </summary>
    [Route("/ConsignmentRejection/{Id}/CancelConsignmentRejection", "POST")]
    [MainActionRoute]
    public class CancelConsignmentRejection : BaseMainObjectMethod, IReturn<ConsignmentRejectionsResponse>
    {
    }

    [Route("/ConsignmentRejection/{Id}/ConfirmConsignmentRejection", "POST")]
    [MainActionRoute]
    public class ConfirmConsignmentRejection : BaseMainObjectMethod, IReturn<ConsignmentRejectionsResponse>
    {
    }
}
