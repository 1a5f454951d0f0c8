/*
 * Refreshes any top-level object. Post takes the target as the general TrimMainObject type and
 * calls Refresh on it, and SupportedTrimTypes selects every object type that is not a child.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;

namespace IXVEVO.GARROLOR.Service
{
    public class RefreshService : MethodServiceBase, IMainObjectActionService
    {
        public object Post(Refresh request)
        {
            // Because the general base type is used here, a single callback serves every supported
            // type.
            return doPost(request, (TrimMainObject trimMainObject) =>
            {
                if (trimMainObject != null)
                {
                    trimMainObject.Refresh();
                }
            });
        }

        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // The predicate rejects object definitions whose IsChild is true and keeps all
                // others.
                return getSupportedTypesFor(objectDef => !objectDef.IsChild);
            }
        }
    }
}
