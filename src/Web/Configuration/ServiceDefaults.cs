using System.Configuration;

namespace IXVEVO.GARROLOR.Web.Configuration
{
    /// <summary>
    /// The service's settings, read from the host's configuration file (appSettings).
    /// </summary>
    public class ServiceDefaults
    {
        static ServiceDefaults s_instance;

        public static ServiceDefaults Instance
        {
            get { return s_instance ?? (s_instance = new ServiceDefaults()); }
            set { s_instance = value; }
        }

        public string UploadBasePath { get; set; } = ConfigurationManager.AppSettings["UploadBasePath"];
    }
}
