using System;
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// The BulkLoader service: a load goes to BulkLoaderHelper.LoadData, or to LoadDataInBackground
    /// when LoadData forwards it here with the caller's login; a GET answers IsProcessing.
    /// </summary>
    public class BulkLoaderService : MethodServiceBase
    {
        public object Get(BulkLoader request) => BulkLoaderHelper.IsProcessing(Convert.ToInt64(Request.QueryString["historyUri"]));

        public object Post(BulkLoader request) => Request.Headers["userToImpersonate"] == null
            ? BulkLoaderHelper.LoadData(Request.InputStream, DatabaseManager, ServiceDefaults)
            : BulkLoaderHelper.LoadDataInBackground(Request.InputStream, DatabaseManager, ServiceDefaults);
    }
}
