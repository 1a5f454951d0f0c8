/*
 * Creates an SDK request against the record referenced by the service-model request. A recurring
 * request is built from an end date, frequency type and frequency; any other request is built from
 * a type and a priority.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class RequestConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.Request;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            // The database manager is used only to convert a recurring request's end date into the
            // SDK date type.
            ITrimDatabaseManager tdm = new TrimDatabaseManager( database);
            ServiceModel.Request TrimRequest = trimObject as ServiceModel.Request;

            // A null object, or one that is not a request, yields null instead of an exception.
            if (TrimRequest == null) return null;

            if (TrimRequest.Record != null)
            {
                Record rec = new Record(database, (TrimRequest.Record as ServiceModel.TrimMainObjectRef).Uri);
                // Without explicit values, the type defaults to Standard and the priority to
                // Normal. The priority is not passed to the recurring constructor.
                SDK.RequestTypes reqType = SDK.RequestTypes.Standard;
                if (TrimRequest.RequestType != null) reqType = (SDK.RequestTypes)TrimRequest.RequestType.Value.Value;

                SDK.RequestPriority RequestPriority = RequestPriority.Normal;
                if (TrimRequest.Priority != null) RequestPriority = (SDK.RequestPriority)TrimRequest.Priority.Value.Value;


                SDK.Request ret = null;
                if (reqType == SDK.RequestTypes.Recurring )
                {
                    // All three values are needed for a recurring request, and missing any one
                    // raises an ApplicationException rather than an ObjectRequiredException.
                    if (TrimRequest.EndDate == null || TrimRequest.FrequencyType == null || TrimRequest.Frequency == null ) throw new ApplicationException("If Request is recurring all of EndDate, FrequencyType and Frequency are required.");
                    ret= new Request(rec, (SDK.FrequencyType)TrimRequest.FrequencyType.Value.Value, TrimRequest.Frequency.Value.Value, tdm.ToTrimDateTime(TrimRequest.EndDate.DateTime.Value));
                }
                else
                {
                    ret= new Request(reqType, rec, RequestPriority);
                }
                return ret;
            }


            throw new ObjectRequiredException(database, PropertyIds.Record, (BaseObjectTypes)trimObject.TrimType);
        }
    }
}
