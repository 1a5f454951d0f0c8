using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace IXVEVO.GARROLOR.Web.Configuration
{
    /// <summary>
    /// The service's settings, read from the host's configuration file (appSettings). Each key is
    /// named after its member; a missing or empty key leaves the default. A value that cannot be
    /// read throws ConfigurationErrorsException naming the key.
    /// <code>
    /// key                                  value (default)
    /// UploadBasePath                       folder of uploaded files (the system temp folder)
    /// FieldPrefix                          prefix of user field names in requests ("f_")
    /// ChildCollectionLimit                 most items of a child list, 0 = no limit (0)
    /// BulkLoaderPort                       port of the background bulk loader on localhost (0 = none)
    /// AutoDeleteFileUploads                true: the bulk loader deletes a file after import (false)
    /// Searching.PageSize                   results per page when a search names none (30)
    /// Searching.MaxResultBound             most results per page (100)
    /// Searching.SearchRecursiveOption      text a client sends in place of "+" in a query ("+")
    /// Searching.HideCustomRecordTypes      true/false (false)
    /// Searching.PreventBlockedSearchMethod true/false (false)
    /// PluginAssemblies                     assembly names, separated by ';' (none)
    ///                                      e.g. "My.Plugin;Other.Plugin, Version=1.0.0.0"
    /// DefaultProperties                    per object type, the properties a request gets when it
    ///                                      names none: "Type=Prop,Prop;Type=Prop" (none)
    ///                                      e.g. "Record=RecordTitle,RecordNumber;Location=LocationSortName"
    /// CustomPropertySets                   named sets of properties and property sets:
    ///                                      "Name=Prop,Prop|Set,Set;Name=Prop" (none)
    /// RouteDefaults                        defaults per route, a JSON array of objects with the
    ///                                      members of ServiceRouteDefaults; Name is the first part
    ///                                      of the path followed by the operation name (none), e.g.
    ///                                      [{"Name":"recordrecordfind","pageSize":20,"properties":"RecordTitle"}]
    ///                                      (in App.config, put the value in single quotes: value='[...]')
    /// </code>
    /// </summary>
    public class ServiceDefaults
    {
        static ServiceDefaults s_instance;

        public static ServiceDefaults Instance
        {
            get { return s_instance ?? (s_instance = new ServiceDefaults()); }
            set { s_instance = value; }
        }

        /// <summary>Reads the settings from the host's appSettings.</summary>
        public ServiceDefaults()
        {
            NameValueCollection settings = ConfigurationManager.AppSettings;

            UploadBasePath = text(settings, "UploadBasePath") ?? Path.GetTempPath();
            FieldPrefix = text(settings, "FieldPrefix") ?? "f_";
            ChildCollectionLimit = number(settings, "ChildCollectionLimit", 0);
            BulkLoaderPort = number(settings, "BulkLoaderPort", 0);
            AutoDeleteFileUploads = flag(settings, "AutoDeleteFileUploads", false);

            Searching = new WebClientSearching();
            Searching.PageSize = number(settings, "Searching.PageSize", Searching.PageSize);
            Searching.MaxResultBound = number(settings, "Searching.MaxResultBound", Searching.MaxResultBound);
            Searching.SearchRecursiveOption = text(settings, "Searching.SearchRecursiveOption") ?? Searching.SearchRecursiveOption;
            Searching.HideCustomRecordTypes = flag(settings, "Searching.HideCustomRecordTypes", Searching.HideCustomRecordTypes);
            Searching.PreventBlockedSearchMethod = flag(settings, "Searching.PreventBlockedSearchMethod", Searching.PreventBlockedSearchMethod);

            PluginAssemblies = new List<PluginAssemblies>();
            foreach (string name in entries(settings, "PluginAssemblies"))
            {
                PluginAssemblies.Add(new PluginAssemblies { Name = name });
            }

            DefaultProperties = new List<ServiceDefaultPropertyElement>();
            foreach (string entry in entries(settings, "DefaultProperties"))
            {
                string[] nameAndValue = split(entry, '=', "DefaultProperties");
                DefaultProperties.Add(new ServiceDefaultPropertyElement { Name = nameAndValue[0], ObjectProperties = nameAndValue[1] });
            }

            CustomPropertySets = new List<ServiceCustomPropertyElement>();
            foreach (string entry in entries(settings, "CustomPropertySets"))
            {
                string[] nameAndValue = split(entry, '=', "CustomPropertySets");
                int bar = nameAndValue[1].IndexOf('|');
                CustomPropertySets.Add(new ServiceCustomPropertyElement
                {
                    Name = nameAndValue[0],
                    ObjectProperties = (bar < 0 ? nameAndValue[1] : nameAndValue[1].Substring(0, bar)).Trim(),
                    ObjectPropertySets = bar < 0 ? string.Empty : nameAndValue[1].Substring(bar + 1).Trim(),
                });
            }

            RouteDefaults = new ServiceRouteDefaultsCollection();
            string routeDefaults = text(settings, "RouteDefaults");
            if (routeDefaults != null)
            {
                List<ServiceRouteDefaults> routes;
                try
                {
                    routes = ServiceStack.Text.JsonSerializer.DeserializeFromString<List<ServiceRouteDefaults>>(routeDefaults);
                }
                catch (Exception ex)
                {
                    throw new ConfigurationErrorsException("appSettings key 'RouteDefaults' is not a JSON array of route defaults: " + ex.Message, ex);
                }
                foreach (ServiceRouteDefaults route in routes ?? new List<ServiceRouteDefaults>())
                {
                    if (string.IsNullOrWhiteSpace(route.Name))
                        throw new ConfigurationErrorsException("appSettings key 'RouteDefaults': every entry needs a Name.");
                    RouteDefaults.Add(route);
                }
            }
        }

        /// <summary>Folder that uploaded files are read from (relative upload paths lie under it).</summary>
        public string UploadBasePath { get; set; }

        /// <summary>Prefix that marks a user field name in a request, e.g. "f_".</summary>
        public string FieldPrefix { get; set; }

        /// <summary>Most items a child list returns; 0 or less means no limit.</summary>
        public int ChildCollectionLimit { get; set; }

        /// <summary>Port of the background bulk loader service on localhost.</summary>
        public int BulkLoaderPort { get; set; }

        /// <summary>Whether the bulk loader deletes an uploaded file once it is imported.</summary>
        public bool AutoDeleteFileUploads { get; set; }

        public WebClientSearching Searching { get; set; }

        /// <summary>Assemblies loaded beside the service, whose custom properties and types it uses.</summary>
        public List<PluginAssemblies> PluginAssemblies { get; set; }

        public List<ServiceDefaultPropertyElement> DefaultProperties { get; set; }

        public List<ServiceCustomPropertyElement> CustomPropertySets { get; set; }

        public ServiceRouteDefaultsCollection RouteDefaults { get; set; }

        /// <summary>The trimmed value of a key, or null when it is missing or blank.</summary>
        static string text(NameValueCollection settings, string key)
        {
            string value = settings == null ? null : settings[key];
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        static int number(NameValueCollection settings, string key, int fallback)
        {
            string value = text(settings, key);
            if (value == null) return fallback;
            int result;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                throw new ConfigurationErrorsException(string.Format("appSettings key '{0}': '{1}' is not a whole number.", key, value));
            return result;
        }

        static bool flag(NameValueCollection settings, string key, bool fallback)
        {
            string value = text(settings, key);
            if (value == null) return fallback;
            bool result;
            if (!bool.TryParse(value, out result))
                throw new ConfigurationErrorsException(string.Format("appSettings key '{0}': '{1}' is not true or false.", key, value));
            return result;
        }

        /// <summary>The non-empty, trimmed parts of a ';'-separated value.</summary>
        static IEnumerable<string> entries(NameValueCollection settings, string key)
        {
            string value = text(settings, key);
            if (value == null) yield break;
            foreach (string part in value.Split(';'))
            {
                if (!string.IsNullOrWhiteSpace(part)) yield return part.Trim();
            }
        }

        /// <summary>Splits "name=value" at the first separator; both parts trimmed, the name non-empty.</summary>
        static string[] split(string entry, char separator, string key)
        {
            int at = entry.IndexOf(separator);
            if (at <= 0)
                throw new ConfigurationErrorsException(string.Format("appSettings key '{0}': '{1}' is not of the form name{2}value.", key, entry, separator));
            return new[] { entry.Substring(0, at).Trim(), entry.Substring(at + 1).Trim() };
        }
    }

    /// <summary>One assembly loaded beside the service.</summary>
    public class PluginAssemblies
    {
        /// <summary>The assembly's name, as Assembly.Load takes it.</summary>
        public string Name { get; set; }
    }

    /// <summary>The properties a request for one object type gets when it names none.</summary>
    public class ServiceDefaultPropertyElement
    {
        /// <summary>The object type's name, e.g. "Record".</summary>
        public string Name { get; set; }

        /// <summary>Property names separated by ','.</summary>
        public string ObjectProperties { get; set; }
    }

    /// <summary>A named set of properties and property sets that a request may ask for.</summary>
    public class ServiceCustomPropertyElement
    {
        public string Name { get; set; }

        /// <summary>Property names separated by ','.</summary>
        public string ObjectProperties { get; set; }

        /// <summary>Property set names separated by ','.</summary>
        public string ObjectPropertySets { get; set; }
    }
}
