using System;
using IXVEVO.GARROLOR.Service.Interfaces;
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// The BulkLoader service: a load goes to BulkLoaderHelper.LoadData, or to LoadDataInBackground
    /// when LoadData forwards it here with the caller's login, as whom it then runs; a GET answers
    /// IsProcessing.
    /// </summary>
    public class BulkLoaderService : MethodServiceBase
    {
        public object Get(BulkLoader request) => BulkLoaderHelper.IsProcessing(Convert.ToInt64(Request.QueryString["historyUri"]));

        public object Post(BulkLoader request)
        {
            var user = Request.Headers["userToImpersonate"];
            if (user == null)
                return BulkLoaderHelper.LoadData(Request.InputStream, DatabaseManager, ServiceDefaults);
            using (var database = TryResolve<ITrimDatabaseFactory>().Connect(user, Request.GmtParameter(), Request.RemoteIp))
                return BulkLoaderHelper.LoadDataInBackground(Request.InputStream, new TrimDatabaseManager(database.Database), ServiceDefaults);
        }
    }
}
