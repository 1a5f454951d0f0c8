/*
 * Hands out the shared ServiceDefaults.Instance rather than building defaults per call.
 */
using IXVEVO.GARROLOR.Service.Interfaces;
using IXVEVO.GARROLOR.Web.Configuration;

namespace IXVEVO.GARROLOR.Service
{
	public class ServiceDefaultsFactory : IServiceDefaultsFactory
	{
		public ServiceDefaults GetDefaults()
		{
			return ServiceDefaults.Instance;
		}
	}
}
