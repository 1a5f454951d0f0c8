/*
 * Reports whether a background bulk load is still in progress for an origin history object, by
 * asking BulkLoaderHelper with the object's Uri.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
namespace IXVEVO.GARROLOR.Service
{
    [Api(Description ="Returns true if the bulk loader is still running in the background for this event. If there has been an error on import this will return false and the error message will be in the Reason property.")]
    public class BulkLoaderIsRunningCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(SDK.TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            // The lookup is keyed only by the object's Uri; no parameters are read from the
            // request.
            return BulkLoaderHelper.RequestIsProcessing(tmo.Uri);
        }

        public override string PropertyName
        {
            get
            {
                return "BulkLoaderIsRunning";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            // Limited to origin history objects, so no other type offers this property.
            return tmo is SDK.OriginHistory;
        }

        public override Type Parameters
        {
            get
            {
                return null;
            }
        }
    }
}
