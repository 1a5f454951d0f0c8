/*
 * Implements IDefaultProperties over a ServiceDefaults configuration that the constructor stores
 * in a private field.
 */
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using System.Web;

namespace IXVEVO.GARROLOR.Service
{
    public class Defaults : IDefaultProperties
    {
        ServiceDefaults _configuration;

        public Defaults(ServiceDefaults configuration)
        {
            _configuration = configuration;
        }
    }
}
