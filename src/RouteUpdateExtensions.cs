using IXVEVO.GARROLOR.Framework.DataModel;
using IXVEVO.GARROLOR.Framework.Services;
using IXVEVO.GARROLOR.Framework.Services.Serializers;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using ServiceStack.Host;
using ServiceStack.Text;
using ServiceStack.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace IXVEVO.GARROLOR.Service
{
    public static class RouteUpdateExtensions
    {
        /// <summary>
        /// Copies configured property options onto the request; a null defaults object leaves the
        /// request unchanged.
        /// </summary>
        public static void UpdateFromConfig(this IMainObjectRequest request, ServiceRouteDefaults routeDefaults, IRequest req)
        {
            if (routeDefaults != null)
            {
                request.IncludePropertyDefs = routeDefaults.includePropertyDefs;
                // Properties are always replaced, so callers must save any explicit properties
                // beforehand; an empty setting yields a list with one empty entry.
                request.Properties = new List<string>(routeDefaults.properties.Split(','));

                if (!string.IsNullOrEmpty(routeDefaults.propertySets)) request.PropertySets = new List<string>(routeDefaults.propertySets.Split(','));


                //Enum.Parse will puke if assigning null, also the request will then never get populated from the url\requestbody so would always use the route default
                //if config is not set then these will default to the standard defaults found in TrimMainObject & TrimMainObjectSearch
                if (!string.IsNullOrEmpty(routeDefaults.stringDisplayType)) request.StringDisplayType = (StringDisplayType)Enum.Parse(typeof(StringDisplayType), routeDefaults.stringDisplayType);
                // Enum.Parse is case-sensitive here and throws on a name not in the enum.
                if (!string.IsNullOrEmpty(routeDefaults.PropertyValue)) request.PropertyValue = (PropertyType)Enum.Parse(typeof(PropertyType), routeDefaults.PropertyValue);
            }
        }

        /// <summary>
        /// Applies route defaults to a search: type, default query, filter, paging, result mode and
        /// sorting.
        /// </summary>
        public static void UpdateFromConfig(this ITrimSearch request, ServiceRouteDefaults routeDefaults, IRequest req)
        {
            if (routeDefaults != null)
            {

                if (request is FormSearch && !string.IsNullOrEmpty(routeDefaults.TrimType))
                {
                    (request as FormSearch).TrimType = (BaseObjectTypes)Enum.Parse(typeof(BaseObjectTypes), routeDefaults.TrimType);
                }

            #region Check for overriding query string params and only set to default if no filter or q parameters are supplied

                List<string> overridingParams = new List<string>();

                // Any query key except paging and format counts as the caller choosing their own
                // search.
                if (req.QueryString != null) overridingParams = new List<string>(req.QueryString.AllKeys);

                //We'll manually remove pageSize and start here as they are a standard part of the search request
                //We don't want to look for all searchrequest params as this could contain subclasses of searchrequests with additional request params
                overridingParams.Remove("pageSize");
                overridingParams.Remove("start");
                overridingParams.Remove("format");

                // The default query is stashed only when the caller supplied no search parameters
                // of their own.
                if (request is FormSearch && !string.IsNullOrEmpty(routeDefaults.q) && overridingParams.Count == 0)
                {
                    INameValueCollection qs = new NameValueCollectionWrapper(new System.Collections.Specialized.NameValueCollection());

                    //For some reason passing the queryString value returns a null q
                    foreach (string qsPart in routeDefaults.q.Split('&'))
                    {
                        // Each "&"-separated part of the default query is kept under one shared
                        // key, so the parts stay together.
                        qs.Add("_____q______", qsPart);
                    }
                    req.Items["_defaultSearch"] = qs;
                }
            #endregion

                //If the request query is not empty then combine it with the route default filter
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    // The route filter comes first, joined with a space; for example "a" and
                    // request "b" give "a b".
                    if (!string.IsNullOrEmpty(routeDefaults.Filter)) request.Filter = routeDefaults.Filter + " " + request.Filter;
                }
                else
                {
                    // With no request filter the route filter is used as is, even if empty.
                    request.Filter = routeDefaults.Filter;
                }


                //Request headers set prior to calling method so we don't replace the request with route default
                ((IMainObjectRequest)request).UpdateFromConfig(routeDefaults, req);

                // q, pageSize and sortBy are overwritten here, so callers must save request values
                // first and restore them afterwards.
                if (request is TrimMainObjectSearch) (request as TrimMainObjectSearch).q = routeDefaults.q;
                request.pageSize = routeDefaults.pageSize;
                //We will allow the routes to overwrite resultsOnly if not specified on the url request as a Get Result has restricted returned properties
                if (request.ResultsOnly == null) request.ResultsOnly = routeDefaults.resultsOnly;
                if (!string.IsNullOrEmpty(routeDefaults.sortBy))  request.sortBy = routeDefaults.sortBy.Split(',');
            }
        }

        /// <summary>
        /// Lets callers passing the HTTP request type use the main object overload; a null defaults
        /// object leaves the request unchanged.
        /// </summary>
        public static void UpdateFromConfig(this TrimMainObjectByUri request, ServiceRouteDefaults routeDefaults, IHttpRequest req)
        {
            if (routeDefaults != null) request.UpdateFromConfig(routeDefaults, req as IRequest);
        }
    }
}
