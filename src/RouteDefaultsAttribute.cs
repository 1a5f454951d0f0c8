/*
 * Applies per-route defaults to incoming requests before the service runs. Defaults are looked up
 * by the first path segment plus the operation name. They are then merged, according to the DTO
 * type, into search requests, by-uri requests, main objects, other main-object requests or SDK
 * object requests. Values the caller supplied (properties, property sets, q, sort order, page
 * size) are saved before UpdateFromConfig overwrites them and are restored afterwards. For HTML
 * responses it also adds display defaults and chooses a Razor view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ServiceStack.Web;
using ServiceStack.Host;
using ServiceStack.ServiceModel;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Framework.DataModel;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.Framework.Services.Impl;
using IXVEVO.GARROLOR.Framework.Services;
using Framework = IXVEVO.GARROLOR.Framework.Services;
using IXVEVO.GARROLOR.Service.Interfaces;
using ServiceStack.Configuration;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;


namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Looks up the Type and Name of the Route based on the RequestDTO that is being called and gets the defaults from Trim.Config which is then applied to the request as necessary
    /// </summary>
    public class RouteDefaultsAttribute : Attribute, IHasRequestFilter
    {
        public const string ROUTE_URI = "/{id}";


        /// <summary>
        /// Use virtual method to allow overloading in child classes
        /// </summary>
        protected virtual ServiceRouteDefaultsCollection RouteDefaultsCollection(IRequest req)
        {
            return req.TryResolve<IServiceDefaultsFactory>().GetDefaults().RouteDefaults;
        }


        /// <summary>
        /// The key is the first path segment followed by the operation name, all lowercased. A
        /// found RazorTemplate is stored in the request items for UpdateTemplate. A null result,
        /// meaning no entry, is skipped by every UpdateFromConfig overload.
        /// </summary>
        private ServiceRouteDefaults getRouteDefaults(IRequest req)
        {
            // For a single-segment path such as /Record, the whole path minus its leading slashes
            // is used. With more segments, the first matched part is used instead.
            string firstPathPart = req.PathInfo.ToLower().TrimStart(new char[] { '/' });
            if (RestPath.GetPathPartsForMatching(req.PathInfo).Length > 1) firstPathPart = RestPath.GetPathPartsForMatching(req.PathInfo)[0];

            string key = firstPathPart + req.OperationName;

            ServiceRouteDefaults routeDefaults = RouteDefaultsCollection(req)[key.ToLower()];

            if (routeDefaults != null && !string.IsNullOrEmpty(routeDefaults.RazorTemplate)) req.Items.Add("RazorTemplate", routeDefaults.RazorTemplate);

            return routeDefaults;
        }


        #region IHasRequestFilter Members

        public void RequestFilter(IRequest req, IResponse res, object requestDto )
        {
            List<string> properties = null;
            List<string> propertySets = null;

            if (requestDto is IMainObjectRequest)
            {
                IMainObjectRequest mor = requestDto as IMainObjectRequest;

                //Preset any properties in the request in case we are passing properties in a url, need to do this as we overwrite default config later
                if (mor.Properties != null && mor.Properties.Count > 0)properties = mor.Properties;
                if (mor.PropertySets!=null && mor.PropertySets.Count>0)propertySets= mor.PropertySets;

                //Add query string parameters to the request;
                if (req.QueryString != null) mor.AddCustomParameters(req.Verb == "GET" ? req.QueryString : req.FormData);
            }

            // The branches are tested in order, so a DTO that implements several of these types is
            // handled only by the first branch it matches.
            if (requestDto is ITrimSearch)
            {
                ServiceRouteDefaults routeDefaults = getRouteDefaults(req);

                ITrimSearch search = requestDto as ITrimSearch;

                #region Handling Duplicate querystring/formdata params

                // This runs only when a filter was bound. Every query-string value for a key equal
                // to filter (ignoring case) is joined with spaces, so ?filter=a&filter=b gives the
                // filter a b. Form data is not consulted.
                if (!string.IsNullOrEmpty(search.Filter))
                {
                    List<string> filters = new List<string>();

                    if (req.QueryString != null && req.QueryString.AllKeys != null)
                    {
                        foreach (string paramName in req.QueryString.AllKeys)
                        {
                            if (string.Equals(paramName, "filter", StringComparison.CurrentCultureIgnoreCase))
                            {
                                filters.AddRange(req.QueryString.GetValues(paramName));
                            }
                        }
                    }
                    if (filters.Count > 0) search.Filter = string.Join(" ", filters.ToArray());
                }
                #endregion

                if (routeDefaults != null)
                {
                    TrimMainObjectSearch tmos = null;
                    string requestQuery = null;

                    // The caller's sort order, page size and q are saved here because the
                    // ITrimSearch UpdateFromConfig overwrites sortBy, pageSize and q with the
                    // route defaults.
                    string[] requestSorts = search.sortBy;
                    int requestPageSize = search.pageSize;
                    if (search is TrimMainObjectSearch)
                    {
                        tmos = search as TrimMainObjectSearch;
                        requestQuery = tmos.q;
                    }


                    //Override request values here prior to checking other values which may need to access the already updated value.
                    search.UpdateFromConfig(routeDefaults, req);

                    //Overwrite previously set q parameter with combination
                    if (tmos != null)
                    {
                        // A caller q is ANDed with the route default: a route q of A and a caller
                        // q of B give (A) AND (B). With no default q the caller's q is used alone,
                        // and with no caller q the default stays.
                        if (!string.IsNullOrEmpty(requestQuery) && !string.IsNullOrEmpty(tmos.q))
                        {
                            tmos.q = string.Format("({0}) AND ({1})", tmos.q, requestQuery);
                        }
                        else if (!string.IsNullOrEmpty(requestQuery))
                        {
                            tmos.q = requestQuery;
                        }
                    }

                    // A caller page size of zero or less, or an empty sort list, lets the route
                    // default stand.
                    if (requestSorts != null && requestSorts.Length > 0) search.sortBy = requestSorts;
                    if (requestPageSize > 0) search.pageSize = requestPageSize;
                }

                UpdateRequestDefaults(search, req );

            }else if (requestDto is TrimMainObjectByUri)
            {
                ServiceRouteDefaults routeDefaults = getRouteDefaults(req);
                TrimMainObjectByUri search = requestDto as TrimMainObjectByUri;

                search.UpdateFromConfig(routeDefaults, req);

                UpdateRequestDefaults(search, req);
            }else if (requestDto is TrimMainObject)
            {

                ServiceRouteDefaults routeDefaults = getRouteDefaults(req);
                TrimMainObject trimMainObjectRequest = requestDto as TrimMainObject;


                // The main object's own search request is first filled from the object and the
                // HTTP request. The route and display defaults are then applied to that search
                // request, not to the object.
                trimMainObjectRequest.SearchRequest.ToSearchRequest(trimMainObjectRequest, req);

                trimMainObjectRequest.SearchRequest.UpdateFromConfig(routeDefaults, req);

                UpdateRequestDefaults(trimMainObjectRequest.SearchRequest, req);


            } else if (requestDto is IMainObjectRequest)
            {
                ServiceRouteDefaults routeDefaults = getRouteDefaults(req);
                (requestDto as IMainObjectRequest).UpdateFromConfig(routeDefaults, req);
                UpdateRequestDefaults(requestDto as IMainObjectRequest, req);
            }
            else if (requestDto is ISDKObjectRequest)
            {
                // SDK object requests get the route defaults by matching property names through
                // PopulateWith. They get only the view template, not the property defaults used
                // for main-object requests.
                ServiceRouteDefaults routeDefaults = getRouteDefaults(req);
                
                (requestDto as ISDKObjectRequest).PopulateWith(routeDefaults);

                UpdateTemplate(requestDto as ISDKObjectRequest, req);
            }


            // The caller's properties and property sets are restored last, so they win over both
            // the route defaults and the DataGridVisible default set for HTML.
            if (requestDto is IMainObjectRequest){
                IMainObjectRequest mor = requestDto as IMainObjectRequest;
                if (properties!=null)mor.Properties=properties;
                if (propertySets!=null)mor.PropertySets = propertySets;
            }
        }

        /// <summary>
        /// Runs after the route defaults are applied. Only for HTML responses does it request
        /// property definitions, switch to display values and choose a view. DataGridVisible is
        /// added only when the request has neither property sets nor properties.
        /// </summary>
        private void UpdateRequestDefaults(IMainObjectRequest request, IRequest req )
        {
            request.InitProperties();
            if (IsForContentType("text/html", req))
            {
                request.IncludePropertyDefs = true;

                bool needsDefault = false;

                if (request.PropertySets == null && request.Properties.Count == 0) needsDefault = true;


                if (needsDefault) request.PropertySets = new List<string>(new string[] { "DataGridVisible" });

                request.PropertyValue = PropertyType.Display;
                UpdateTemplate(request, req);
            }
        }

        /// <summary>
        /// Replaces our Empty Web Model with another alternative template when required. 
        /// </summary>
        private bool UpdateTemplate(ISDKObjectRequest request, IRequest req )
        {
            // A template from the route defaults, stored by getRouteDefaults, takes precedence
            // over a RazorTemplate parameter on the request. The chosen path goes into the View
            // item, and the result says whether one was set.
            string razorPath = null;

            if (req.Items.ContainsKey("RazorTemplate")) 
            {

                razorPath = req.Items["RazorTemplate"].ToString();
            }
            else
            {
                razorPath = req.GetParam("RazorTemplate");
            }

            if (!string.IsNullOrEmpty(razorPath))
            {
                req.Items["View"] = razorPath;

                return true;
            }

            return false;
        }

        protected bool IsForContentType(string contentType, IRequest req)
        {
            // This is a substring match, so a type with parameters such as text/html;
            // charset=utf-8 still matches, while a missing response type never does.
            return req.ResponseContentType != null && req.ResponseContentType.Contains(contentType);
        }

        /// <summary>
        /// Shallow copy; the attribute's only instance state is Priority.
        /// </summary>
        public IHasRequestFilter Copy()
        {
            return (IHasRequestFilter)this.MemberwiseClone();
        }

        public int Priority
        {
            get;
            set;
        }


        #endregion
    }


}
