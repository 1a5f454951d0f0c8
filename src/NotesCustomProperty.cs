/*
 * Reads and writes the notes text of objects that carry notes, under three property names. Notes
 * serves most such objects, while Details and Comments reuse the same read and write for the types
 * that Notes excludes. A write takes an optional NotesUpdateType from the same request, defaulting
 * to None, and passes it with the text to SetNotes.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class NotesCustomProperty : BaseCustomProperty
  {
    internal const string PROPERTY_NAME = "Notes";

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {

      return (tmo as ITrimNotes).Notes;
    }

    public override bool ReadOnly { get { return false; } }

    public override void updateProperty(TrimObject tmo, object val, ServiceModel.PropertySet request)
    {

      var notesUpdateType = NotesUpdateType.None;
      // Only a value that is already a service-model NotesUpdateType is used; anything else,
      // including a missing value, keeps None. The value is then cast by number to the SDK enum.
      var obj = request.GetPropertyValue("NotesUpdateType");
      if (obj is ServiceModel.NotesUpdateType)
      {
        notesUpdateType = (NotesUpdateType)obj;
      }

      (tmo as ITrimNotes).SetNotes(val as string, notesUpdateType);

    }

    public override string PropertyName
    {
      get { return PROPERTY_NAME; }
    }

    /// <summary>
    /// Returns true, and Details and Comments inherit this.
    /// </summary>
    internal override bool ReplaceStockProperty
    {
      get { return true; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (
        (tmo is ITrimNotes)
        && !(tmo is Jurisdiction) // clash with a existin child collection
        && !(tmo is ScheduledTaskHistory) // complex properties
        && !(tmo is LookupItem) // complex properties
        && !(tmo is ExternalWorkflow) // applies to lists
        && !(tmo is RecordLocation)
      ); // does not allow individual notes
    }
  }

  public class DetailsCustomProperty : NotesCustomProperty
  {
    public override string PropertyName
    {
      get { return "Details"; }
    }
    /// <summary>
    /// Takes only ScheduledTaskHistory, one of the types excluded from Notes.
    /// </summary>
    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is ScheduledTaskHistory);
    }
  }

  public class CommentsCustomProperty : NotesCustomProperty
  {
    public override string PropertyName
    {
      get { return "Comments"; }
    }
    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (
        (tmo is RecordLocation)
        || (tmo is ExternalWorkflow)
        || (tmo is Jurisdiction)
        || (tmo is LookupItem)

      );

    }
  }


}
