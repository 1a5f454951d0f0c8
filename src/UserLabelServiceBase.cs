/*
 * Applies user labels to an object found from the request by passing each label to
 * changeUserLabel, a hook that does nothing in this class. DoPost takes the labels from a
 * SetUserLabel's list to apply or a RemoveUserLabel's list to detach, and otherwise uses the
 * favourites label for the request's FavoriteType. Objects that do not support labels are left
 * unchanged, and either way the response describes the object as it now stands. SupportedTrimTypes
 * lists the object types whose definition reports HasLabels.
 */
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.ServiceModel.Types;
using ServiceStack;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Service
{
    [ServiceStack.ClientCanSwapTemplates()]
    [MainObjectActionRequest()]
    [RouteDefaults]
    [RedirectPostResponse]
    public class UserLabelServiceBase : MethodServiceBase, IXVEVO.GARROLOR.Service.IMainObjectActionService
    {
        protected virtual void changeUserLabel(SDK.ITrimLabels record, SDK.UserLabel label)
        {

        }

        protected object DoPost(UserLabelBase request)
        {
            SDK.TrimMainObject trimMainObject = GetTrimMainObject(request);
            if (trimMainObject is SDK.ITrimLabels)
            {
                IList<SDK.UserLabel> labels = new List<SDK.UserLabel>();
                // A SetUserLabel or RemoveUserLabel with a null list falls through to the
                // favourites label below.
                if (request is SetUserLabel && (request as SetUserLabel).UserLabelToApply != null)
                {
                    foreach (UserLabelRef label in (request as SetUserLabel).UserLabelToApply)
                    {
                        labels.Add(label.FindTrimObject(Database) as SDK.UserLabel);
                    }
                }
                else if (request is RemoveUserLabel && (request as RemoveUserLabel).UserLabelToDetach != null)
                {
                    foreach (UserLabelRef label in (request as RemoveUserLabel).UserLabelToDetach)
                    {
                        labels.Add(label.FindTrimObject(Database) as SDK.UserLabel);
                    }
                }
                else
                {
                    if (!request.FavoriteType.HasValue)
                        request.FavoriteType = ServiceModel.FavoriteType.Default;
                    labels.Add(Database.GetFavoritesLabel(request.FavoriteType.Value));
                }
                foreach (SDK.UserLabel label in labels)
                {
                    changeUserLabel(trimMainObject as SDK.ITrimLabels, label);
                }

            }

            return MakeGenericMainObjectResponse.MakeResponse(
                trimMainObject,
                new PropertyConverter(this.Database),
                request
            );
        }
        public IEnumerable<SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // Recomputed on every access through getSupportedTypesFor.
                return MethodServiceBase.getSupportedTypesFor(
                        (SDK.ObjectDef objectDef) =>
                        {
                            return objectDef.HasLabels;
                        }
                    );
            }
        }
    }
}
