/*
 * Request filter that fills in the object type of an action request that arrived with the type
 * Unknown, deriving it from the first segment of the request path. Other request DTOs, and action
 * requests that already carry a type, pass through unchanged.
 */
using System;
using System.Linq;
using System.Web;
using ServiceStack.Web;
using ServiceStack.Host;
using ServiceStack.ServiceModel;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.Framework.DataModel;
using IXVEVO.GARROLOR.Framework.Services.Impl;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Framework.Services;


namespace IXVEVO.GARROLOR.Service
{
    public class MainObjectActionRequestAttribute : Attribute, IHasRequestFilter
    {
        #region IHasRequestFilter


        /// <summary>
        /// Shallow copy; the attribute's only instance state is Priority.
        /// </summary>
        public IHasRequestFilter Copy()
        {
            return (IHasRequestFilter)MemberwiseClone();
        }

        public int Priority{ get; set; }

        public void RequestFilter(IRequest req, IResponse res, object requestDto)
        {
            if (requestDto is IMainObjectActionRequest)
            {
                IMainObjectActionRequest moar = requestDto as IMainObjectActionRequest;
               
                //ActionRequest will have trimtype set to 'unknown', We need to set the TrimType based on the url called from which is an Action Url. 
                if (moar.TrimType == BaseObjectTypes.Unknown)
                {
                    // Empty entries are dropped, so for a path like /Record/5/SomeAction the
                    // leading slash is ignored and the first part, Record, is what
                    // ToBaseObjectType converts.
                    string[] pathParts = req.PathInfo.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    
                    moar.TrimType = pathParts.First().ToBaseObjectType();
                }
            }
        }
        #endregion
    }
}
