/*
 * Declares POST actions that apply to any main object type, so the type is a route variable as
 * well as the Id. The constructor's enum parse of the first segment "{TrimType}" fails, which
 * leaves TrimType to be bound from the path. None of these requests declares IReturn, so a typed
 * client must name the response type itself.
 */
using System.Collections.Generic;
using ServiceStack;
using IXVEVO.GARROLOR.ServiceModel.Types;

namespace IXVEVO.GARROLOR.ServiceModel
{
    [Route("/{TrimType}/{Id}/ChangePositionWithinFavorites", "POST")]
    [MainActionRoute]
    public class ChangePositionWithinFavorites : BaseMainObjectMethod
    {
        public int positionChange { get; set; }
    }

    [Route("/{TrimType}/{Id}/ChangePositionWithinUserLabel", "POST")]
    [MainActionRoute]
    public class ChangePositionWithinUserLabel : BaseMainObjectMethod
    {
        /// <summary>
        /// Unlike ChangePositionWithinFavorites, this also needs the label whose order is changed,
        /// given as a reference.
        /// </summary>
        public UserLabelRef label { get; set; }

        public int positionChange { get; set; }
    }

    [Route("/{TrimType}/{Id}/Refresh", "POST")]
    [MainActionRoute]
    public class Refresh : BaseMainObjectMethod
    {
    }

    [Route("/{TrimType}/{Id}/RemoveUserLabel", "POST")]
    [MainActionRoute]
    public class RemoveUserLabel : UserLabelBase
    {
        public List<UserLabelRef> UserLabelToDetach { get; set; }
    }

    [Route("/{TrimType}/{Id}/SetActiveDateRange", "POST")]
    [MainActionRoute]
    public class SetActiveDateRange : BaseMainObjectMethod
    {
        public TrimDateTime ValidFromDate { get; set; }

        public TrimDateTime ValidToDate { get; set; }
    }

    [Route("/{TrimType}/{Id}/SetUserLabel", "POST")]
    [MainActionRoute]
    public class SetUserLabel : UserLabelBase
    {
        public List<UserLabelRef> UserLabelToApply { get; set; }
    }
}
