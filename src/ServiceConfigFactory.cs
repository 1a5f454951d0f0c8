/*
 * Builds one IConfig from ServiceDefaults when the factory is constructed. It parses a default
 * property list per object type and copies the upload path, field prefix and custom property sets.
 * GetConfig then returns that same instance on every call.
 */
using System;
using System.Collections.Generic;
using IXVEVO.GARROLOR.Services.Common;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;

namespace IXVEVO.GARROLOR.Service
{
    public class ServiceConfig : IConfig
    {
        /// <summary>
        /// Maps each object type to the property names configured as its defaults.
        /// </summary>
        Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, string[]> _defaultProperties;
        public ServiceConfig(Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, string[]> defaultProperties)
        {
            _defaultProperties = defaultProperties;
        }

        public Dictionary<string, CustomPropertySet> CustomPropertySets { get; set; }
        public string[] DefaultProperties { get; set; }
        public string FieldPrefix { get; set; }
        public bool IsRunningAsNativeClient { get; set; }
        public string UploadBasePath { get; set; }

        /// <summary>
        /// Types with no configured defaults get an empty array rather than null.
        /// </summary>
        public string[] GetDefaultProperties(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            if (_defaultProperties.ContainsKey(trimType))
                return _defaultProperties[trimType];
            return new string[0];
        }
    }

    public class ServiceConfigFactory : IConfigFactory
    {
        private IConfig _config;
        public ServiceConfigFactory()
        {
            ServiceDefaults sd = ServiceDefaults.Instance;

            // Default property sets
            Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, string[]> defaultProperties = new Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, string[]>();
            if (sd.DefaultProperties != null)
            {
                foreach (ServiceDefaultPropertyElement prop in sd.DefaultProperties)
                {
                    // Each Name must parse as a BaseObjectTypes member and appear once, or
                    // construction throws. The list splits on ", " or ",", and empty entries are
                    // dropped. For example, "A, B,,C" yields A, B and C.
                    defaultProperties.Add((IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)Enum.Parse(typeof(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes), prop.Name),
                                          prop.ObjectProperties.Split(new string[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries)); // naughty use of RemoveEmptyEntries but this might work better than no spaces.
                }
            }
            _config = new ServiceConfig(defaultProperties)
            {
                UploadBasePath = sd.UploadBasePath,
                FieldPrefix = sd.FieldPrefix,
            };

            // Custom Property
            _config.CustomPropertySets = new Dictionary<string, CustomPropertySet>();
            // A null CustomPropertySets section leaves the dictionary empty rather than null.
            if (sd.CustomPropertySets != null)
            {
                foreach (ServiceCustomPropertyElement customProperty in sd.CustomPropertySets)
                {
                    // A repeated custom property set name makes Add throw.
                    _config.CustomPropertySets.Add(customProperty.Name,
                        new CustomPropertySet
                        {
                            ObjectProperties = customProperty.ObjectProperties,
                            ObjectPropertySets = customProperty.ObjectPropertySets,
                        });
                }
            }
        }

        public IConfig GetConfig()
        {
            return _config;
        }
    }
}
