using System;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Web.Configuration
{
    /// <summary>
    /// The defaults of one route, applied to its requests. Name is the route's key: the first part
    /// of the path and the operation name, in lower case (matched regardless of case).
    /// Text members left out are empty.
    /// </summary>
    public class ServiceRouteDefaults
    {
        public string Name { get; set; } = string.Empty;

        /// <summary>Template used to show the response as HTML.</summary>
        public string RazorTemplate { get; set; } = string.Empty;

        public bool includePropertyDefs { get; set; }

        /// <summary>Property names separated by ','.</summary>
        public string properties { get; set; } = string.Empty;

        /// <summary>Property set names separated by ','.</summary>
        public string propertySets { get; set; } = string.Empty;

        /// <summary>A StringDisplayType name.</summary>
        public string stringDisplayType { get; set; } = string.Empty;

        /// <summary>A PropertyType name.</summary>
        public string PropertyValue { get; set; } = string.Empty;

        /// <summary>A BaseObjectTypes name, for form searches.</summary>
        public string TrimType { get; set; } = string.Empty;

        /// <summary>Default query; parts separated by '&amp;'.</summary>
        public string q { get; set; } = string.Empty;

        public string Filter { get; set; } = string.Empty;

        /// <summary>Sort names separated by ','.</summary>
        public string sortBy { get; set; } = string.Empty;

        /// <summary>Results per page; 0 means the service's default.</summary>
        public int pageSize { get; set; }

        /// <summary>Whether the response holds the results only; null leaves the request's choice.</summary>
        public bool? resultsOnly { get; set; }
    }

    /// <summary>The route defaults, found by route key regardless of case.</summary>
    public class ServiceRouteDefaultsCollection
    {
        readonly Dictionary<string, ServiceRouteDefaults> _routes = new Dictionary<string, ServiceRouteDefaults>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Adds a route's defaults; a later entry with the same Name replaces the earlier.</summary>
        public void Add(ServiceRouteDefaults routeDefaults)
        {
            _routes[routeDefaults.Name] = routeDefaults;
        }

        /// <summary>The defaults of a route, or null when it has none.</summary>
        public ServiceRouteDefaults this[string name]
        {
            get
            {
                ServiceRouteDefaults routeDefaults;
                return name != null && _routes.TryGetValue(name, out routeDefaults) ? routeDefaults : null;
            }
        }
    }
}
