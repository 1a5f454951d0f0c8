/*
 * Acquires a database from the pool for the configured database id, per authenticated user when
 * one is given, applies an optional timezone, and wraps it in a TrimDatabase that disposes it.
 */
using IXVEVO.GARROLOR.Service.Interfaces;
using IXVEVO.GARROLOR.Services.Common;

namespace IXVEVO.GARROLOR.Service
{
	public class TrimDatabaseFactory : ITrimDatabaseFactory
	{
		public ITrimDatabase Connect(string authUser, string gmtParameter, string remoteIp)
		{                        
            IXVEVO.GARROLOR.SDK.Database database = null;
            
            if (authUser != null)
            {
                database = IXVEVO.GARROLOR.Services.Common.DatabasePool.acquirePoolEntry(ServiceConfiguration.Instance.Setup.DatabaseId, authUser, remoteIp);
            }
            else
            {
                database = IXVEVO.GARROLOR.Services.Common.DatabasePool.acquirePoolEntry(ServiceConfiguration.Instance.Setup.DatabaseId, remoteIp);
            }

			if (gmtParameter != null)
			{
				int intGmtParameter = 0;
				// Only whole numbers take effect: "10" sets 10 and "-5" sets -5, while "1.5" or
				// "abc" leave the timezone untouched.
				if (int.TryParse(gmtParameter, out intGmtParameter))
				{
					database.SetTimezone(intGmtParameter);
				}
			}

			return new TrimDatabase(database);
		}
	}
}
