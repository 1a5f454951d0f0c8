using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using ServiceStack.Data;
using ServiceStack.Web;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Typically executed before launch of the service at startup, maybe before every request readjusting the configuration.
    /// </summary>
    public interface IReconfigure
    {
        /// <summary>
        /// Receives the host so an implementation can adjust its configuration.
        /// </summary>
        void Configure(IAppHost appHost);
    }
}
