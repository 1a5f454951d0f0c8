using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// The Configuration Interface required for GARROLOR.Service to function
    /// </summary>
    public interface IConfig
    {
        string UploadBasePath { get; set; }
        Dictionary<string, CustomPropertySet> CustomPropertySets { get; set; }

        /// <summary>
        /// Gives the properties returned for a type when a request names none.
        /// </summary>
        string[] GetDefaultProperties(BaseObjectTypes trimType);
      
        string FieldPrefix { get; set; }

        /// <summary>
        /// CLient can be either Native/WebApplication/Desktop or Mobile
        /// </summary>
        bool IsRunningAsNativeClient { get; set; }
      
    }
}
