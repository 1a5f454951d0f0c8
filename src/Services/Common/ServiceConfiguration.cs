using System.Configuration;

namespace IXVEVO.GARROLOR.Services.Common
{
    /// <summary>
    /// How the service reaches its records database, read from the host's configuration file
    /// (appSettings key "DatabaseId", default "1").
    /// </summary>
    public class ServiceConfiguration
    {
        static ServiceConfiguration s_instance;

        public static ServiceConfiguration Instance
        {
            get { return s_instance ?? (s_instance = new ServiceConfiguration()); }
            set { s_instance = value; }
        }

        public ServiceConfiguration()
        {
            string databaseId = ConfigurationManager.AppSettings["DatabaseId"];
            Setup = new ServiceSetup { DatabaseId = string.IsNullOrWhiteSpace(databaseId) ? "1" : databaseId.Trim() };
        }

        public ServiceSetup Setup { get; set; }
    }

    /// <summary>The database settings of the service.</summary>
    public class ServiceSetup
    {
        /// <summary>Id of the records database every connection of the service opens.</summary>
        public string DatabaseId { get; set; }
    }
}
