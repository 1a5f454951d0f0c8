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
            SDK.TrimObject trimObject = request.getMainObject() as SDK.TrimObject ?? GetTrimMainObject(request);
            action(trimObject as T);

            var mainObject = trimObject as SDK.TrimMainObject;
            _save = mainObject != null && string.IsNullOrEmpty((request as BaseMainObjectMethod)?.ParentId);
            if (!_save)
                return null;

            mainObject.Save();
            return MakeGenericMainObjectResponse.MakeResponse(mainObject, new PropertyConverter(this.Database), request as IMainObjectRequest);
        }
    }
}
