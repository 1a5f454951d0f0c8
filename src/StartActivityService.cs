using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Endpoint that starts a workflow activity.
    /// </summary>
    public class StartActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(StartActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                // A null activity skips the action without raising an error.
                if (trimMainObject != null)
                {
                    trimMainObject.Start();
                }
            });
        }
    }
}
