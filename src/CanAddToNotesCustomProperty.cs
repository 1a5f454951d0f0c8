/*
 * Tells whether notes can be added to an object, reading the flag from its ITrimNotes
 * implementation.
 */
using IXVEVO.GARROLOR.SDK;
namespace IXVEVO.GARROLOR.Service
{
    public class CanAddToNotesCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            var result = false;
            // Objects without notes give false instead of failing the cast.
            if (tmo is SDK.ITrimNotes)
                result = (tmo as SDK.ITrimNotes).CanAddToNotes;
            return result;
        }


        public override string PropertyName
        {
            get { return "CanAddToNotes"; }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            // Four types are excluded even when they implement ITrimNotes, so the property is not
            // offered for them.
            return tmo is SDK.ITrimNotes && !(tmo is SDK.Jurisdiction) && !(tmo is SDK.ScheduledTaskHistory) && !(tmo is SDK.MeetingInvitation) && !(tmo is SDK.RecordLocation);
        }

    }
}
