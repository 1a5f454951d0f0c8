/*
 * Builds the client configuration for a native client. It lists which properties may be sent for
 * records, locations, aliases and user labels. It has no custom property sets and prefixes field
 * names with "f_".
 */
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service;
using ServiceStack;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes;

namespace IXVEVO.GARROLOR.ServiceAPI.UIData
{
    public class ClientConfigFactory : IConfigFactory
    {
        public IConfig GetConfig()
        {
            
          
            // The dictionary is created anew on each call, so callers never share one instance.
            Dictionary<BaseObjectTypes, string[]> _allowedPropertyLists = new Dictionary<BaseObjectTypes, string[]>()
                {
                    {BaseObjectTypes.Record, new string[]{"NameString","Title","Number","Icon"} },
                    {BaseObjectTypes.Location, new string[]{"NameString","FormattedName","Icon"}},
                    {BaseObjectTypes.Alias, new string[]{"Title"}},
                    {BaseObjectTypes.UserLabel, new string[]{"Name","Icon"}},

                }
            ;
            // The allowed-property lists are passed to the constructor, while the remaining
            // settings are set through the initializer.
            return new ServiceConfig(_allowedPropertyLists)
            {
                CustomPropertySets = new Dictionary<string, CustomPropertySet>(),
                FieldPrefix = "f_",
                IsRunningAsNativeClient = true
            };
        }
    }
}
