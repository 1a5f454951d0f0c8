/*
 * Reassigns a consignment approval to another location. Post passes a lambda to the inherited
 * doPost<ConsignmentApprover> that requires NewApprover, resolves it in Database as a Location and
 * calls Reassign with it.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ConsignmentApprover = IXVEVO.GARROLOR.SDK.ConsignmentApprover;
using Location = IXVEVO.GARROLOR.SDK.Location;

namespace IXVEVO.GARROLOR.Service
{
    public class ReassignService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.ConsignmentApprover };
            }
        }

        public object Post(Reassign request)
        {
            return doPost<ConsignmentApprover>(request,
                (trimMainObject) =>
                {
                    // This check comes before the approver null test, so a missing new approver
                    // always throws. The exception text is only the parameter name.
                    if (request.NewApprover == null)
                        throw new ParameterRequiredException("NewApprover");

                    if (trimMainObject != null)
                        trimMainObject.Reassign(request.NewApprover.FindTrimObject(Database) as Location);
                });
        }

    }
}
