/*
 * Exposes an object's CanModifyExistingNotes flag as the custom property of that name.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
using Jurisdiction = IXVEVO.GARROLOR.SDK.Jurisdiction;
using ScheduledTaskHistory = IXVEVO.GARROLOR.SDK.ScheduledTaskHistory;

namespace IXVEVO.GARROLOR.Service.CustomProperties
{
   public class CanModifyExistingNotesCustomProperty  : BaseCustomProperty
   {
       public override object GetProperty(TrimObject tmo, SDK.Database database, ServiceModel.IMainObjectRequest request)
       {
           ITrimNotes notesTmo = tmo as ITrimNotes;
           // Does not check for null, so a cast failure here means IsUsedFor was skipped or
           // returned false.
           return notesTmo.CanModifyExistingNotes;
       }

       public override string PropertyName
       {
           get { return "CanModifyExistingNotes"; }
       }

       public override bool IsUsedFor(TrimObject tmo, string propName)
       {
           // Needs ITrimNotes, and also turns away Jurisdiction, ScheduledTaskHistory,
           // MeetingInvitation and RecordLocation objects.
           return  (tmo as ITrimNotes) != null && !(tmo is Jurisdiction) && ! (tmo is ScheduledTaskHistory) && ! (tmo is MeetingInvitation) && !(tmo is RecordLocation);

       }

   }
}
