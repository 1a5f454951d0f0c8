/*
 * Runs the Acquire step on a workflow activity. Post gives doPost a callback that receives the
 * target typed as Activity and calls Acquire on it, and SupportedTrimTypes lists Activity as the
 * one accepted type.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Activity = IXVEVO.GARROLOR.SDK.Activity;

namespace IXVEVO.GARROLOR.Service
{
    public class AcquireActivityService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // A new one-element array is built on every read, so no caller shares or changes
                // another caller's list.
                return new BaseObjectTypes[] { BaseObjectTypes.Activity };
            }
        }

        public object Post(AcquireActivity request)
        {
            return doPost(request, (Activity trimMainObject) =>
            {
                // A null activity makes the callback do nothing instead of throwing.
                if (trimMainObject != null)
                {
                    trimMainObject.Acquire();
                }
            });
        }
    }
}
