/*
 * Exposes RunHashCheck on Record objects as a computed property that returns a BooleanWithReason.
 * The record's own hash check supplies the result. When the check fails, the record's ErrorMessage
 * is copied into Reason so the response explains the outcome.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using Database = IXVEVO.GARROLOR.SDK.Database;
using Record = IXVEVO.GARROLOR.SDK.Record;


namespace IXVEVO.GARROLOR.Service
{
   [Api(Description = "Returns a boolean value resulting from testing the electronic document attached to this record to see if it still matches the MD5 hash created at the time the record was submitted.")]
   public class RunHashCheckCustomProperty : BaseCustomProperty
   {
      public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, Database database, IMainObjectRequest request)
      {
         Record rec = tmo as Record;
         BooleanWithReason returnVal = (BooleanWithReason)rec.RunHashCheck();
         if (!returnVal)
         {
            returnVal.Reason = rec.ErrorMessage;
         }
         return returnVal;
      }

      public override string PropertyName
      {
         get { return "RunHashCheck"; }
      }

      public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
      {
         return tmo is Record;
      }

      /// <summary>
      /// Null means the property takes no parameters.
      /// </summary>
      public override System.Type Parameters
      {
         get { return null; }
      }
   }
}
