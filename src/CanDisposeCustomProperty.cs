/*
 * Builds, for a record, a map from each disposal type to whether the record can be disposed that
 * way, together with the message the record reports for that check.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using Enum = System.Enum;
namespace IXVEVO.GARROLOR.Service
{
    [Api(Description = "Tests whether the specified disposal type is appropriate for this record. If property returns false, you can get more details by looking at the Reason property.")]
    public class CanDisposeCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            var result = new ServiceModel.DisposalTypesDictionary();
            var record = tmo as SDK.Record; // we know this is a record.

            if (record != null) // its possible record is null if the parameter sent to the interface was null.
                foreach (SDK.DisposalType disposalType in Enum.GetValues(typeof(SDK.DisposalType)))
                {
                    // None is skipped, so every other DisposalType value gets one entry.
                    // ErrorMessage is read right after each CanDispose call so that the reason
                    // belongs to that disposal type.
                    if (disposalType != SDK.DisposalType.None)
                        result.Add(disposalType, new ServiceModel.BooleanWithReason
                        {
                            Value = record.CanDispose(disposalType),
                            Reason = record.ErrorMessage
                        });
                }
            // A null record yields an empty dictionary.
            return result;
        }



        public override string PropertyName
        {
            get
            {
                return "CanDispose";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            // Offered only for records, which is why GetProperty can treat the object as a record.
            return tmo is SDK.Record;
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
