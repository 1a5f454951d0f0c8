/*
 * Moves an object up or down within the favorites list by the amount in the request's
 * positionChange. The endpoint applies to every object type whose definition reports HasLabels.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;

namespace IXVEVO.GARROLOR.Service
{
    public class ChangePositionWithinFavoritesService : MethodServiceBase, IMainObjectActionService
    {
        public object Post(ChangePositionWithinFavorites request)
        {
            return doPost(request, (TrimObject trimMainObject) =>
            {
                // A null object is skipped. Otherwise the move goes through the ITrimLabels
                // interface, because TrimObject itself does not expose it.
                if (trimMainObject != null)
                {
                    (trimMainObject as ITrimLabels).ChangePositionWithinFavorites(request.positionChange);
                }
            });
        }

        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // The predicate keeps only object definitions whose HasLabels is true, which
                // matches the ITrimLabels cast in Post.
                return getSupportedTypesFor(objectDef => objectDef.HasLabels);
            }
        }
    }
}
