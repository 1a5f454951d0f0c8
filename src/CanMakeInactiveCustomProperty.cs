/*
 * Answers whether a record may be made inactive, optionally as of a date the caller supplies, and
 * returns the answer with the record's error message as the reason.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
namespace IXVEVO.GARROLOR.Service
{
    [Api(Description = "Tests whether the it is appropriate for this record to be made Inactive. If property returns false, you can get more details by looking at the Reason property.")]
    public class CanMakeInactiveCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            // The manager wraps the object's own database and converts the date text into a
            // TrimDateTime.
            var tdm = new TrimDatabaseManager(tmo.Database);
            object newDate;
            bool result;
            // Looks up the key "CanMakeInactive_NewInactiveDate". If it is absent the overload
            // without a date is used, while a date that cannot be parsed throws a FormatException
            // out of this method.
            if (TryGetParameter(request, "NewInactiveDate", typeof(TrimDateTime), tdm, out newDate))
            {
                result = (tmo as SDK.Record).CanMakeInactive((TrimDateTime)newDate);
            }
            else
            {
                result = (tmo as SDK.Record).CanMakeInactive();
            }

            // The reason is read after CanMakeInactive runs, so it carries the message from that
            // call.
            return new ServiceModel.BooleanWithReason()
            {
                Value = result,
                Reason = tmo.ErrorMessage// if we don't need to return an ErrorMessage we woul;d have to get and delete it from the history.
            };
        }



        public override string PropertyName
        {
            get
            {
                return "CanMakeInactive";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is SDK.Record;
        }

        public override Type Parameters
        {
            get
            {
                // Advertises the optional date parameter to clients.
                return typeof(ServiceModel.CanMakeInactiveParameters);
            }
        }
    }
}
