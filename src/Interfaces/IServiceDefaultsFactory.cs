/*
 * Contract for a source of ServiceDefaults configuration values.
 */
using IXVEVO.GARROLOR.Web.Configuration;

namespace IXVEVO.GARROLOR.Service.Interfaces
{
    public interface IServiceDefaultsFactory
    {
        ServiceDefaults GetDefaults();
    }
}
