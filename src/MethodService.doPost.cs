using IXVEVO.GARROLOR.ServiceModel;
using System;

namespace IXVEVO.GARROLOR.Service
{
    public abstract partial class MethodServiceBase
    {
        /// <summary>
        /// Runs an action on the request's main object (the object set on the request, or the one
        /// named by its TrimType and Id), saves it and answers the object's typed response. An
        /// action run for a parent object (ParentId set) is saved and answered by the parent.
        /// </summary>
        protected object doPost<T>(IMainObjectActionRequest request, Action<T> action) where T : SDK.TrimObject
        {
            SDK.TrimObject trimObject = request.getMainObject() ?? GetTrimMainObject(request);
            action(trimObject as T);

            var mainObject = trimObject as SDK.TrimMainObject;
            _save = mainObject != null && string.IsNullOrEmpty((request as BaseMainObjectMethod)?.ParentId);
            if (!_save)
                return null;

            mainObject.Save();
            // An action run by an update (ActionsToCall) passes no request filter, so its
            // Properties may still be unset.
            (request as IMainObjectRequest)?.InitProperties();
            var response = MakeGenericMainObjectResponse.MakeResponse(mainObject, new PropertyConverter(this.Database), request as IMainObjectRequest);
            // The request goes back on its object's property for it, so what the action sets on the
            // request afterwards (a close or reopen log) comes back too.
            var results = (response as ITrimMainObjectSearchResponse)?.GetSimpleResults();
            if (results != null && results.Count > 0)
                (request as BaseMainObjectMethod)?.UpdateResponseProperty(results[0] as ServiceModel.TrimObject);
            return response;
        }
    }
}
