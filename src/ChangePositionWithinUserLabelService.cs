/*
 * Moves an object within one named user label by the request's positionChange. The label must be
 * given in the request, and the endpoint accepts every object type whose definition reports
 * HasLabels.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ObjectDef = IXVEVO.GARROLOR.SDK.ObjectDef;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
using UserLabel = IXVEVO.GARROLOR.SDK.UserLabel;

namespace IXVEVO.GARROLOR.Service
{
    public class ChangePositionWithinUserLabelService : MethodServiceBase, IMainObjectActionService
    {
        public object Post(ChangePositionWithinUserLabel request)
        {
            return doPost(request, (TrimObject trimMainObject) =>
            {
                // A missing label is checked before anything else. The exception names the
                // parameter by the Caption of the Label object definition read from Database, not
                // by a fixed string.
                if (request.label == null)
                {
                    throw new ParameterRequiredException(new ObjectDef(BaseObjectTypes.Label, Database).Caption);
                }
                // The label is found in Database and cast to UserLabel. The object is then reached
                // through ITrimLabels so the move can be made.
                if (trimMainObject != null)
                {
                    (trimMainObject as ITrimLabels).ChangePositionWithinUserLabel(request.label.FindTrimObject(Database) as UserLabel, request.positionChange);
                }
            });
        }

        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // Only object definitions with HasLabels set pass this predicate.
                return getSupportedTypesFor(objectDef => objectDef.HasLabels);
            }
        }
    }
}
