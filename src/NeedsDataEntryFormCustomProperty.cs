using System.Linq;
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  /// <summary>
  /// Works out the need for a form by building a record that is never saved, using the checkin
  /// style's record type and container.
  /// </summary>
  [ServiceStack.Api("True if the data entry form is required irrespective of what the user has set in ShowDataEntryForm. Assumes that the Record title will be set from the attached document.")]
  public class NeedsDataEntryFormCustomProperty : BaseCustomProperty
  {
    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      if (tmo is CheckinStyle)
      {

        var cstyle = (CheckinStyle)tmo;
        if (cstyle.RecordType != null)
        {
          // We need to create a new record and asign it's container from the checkin style
          // to allow for contextual values and notes that get assigned by the classification
          // default values.
          var newRecord = new Record(cstyle.RecordType) { Title = "test", Container = cstyle.Container };
          return newRecord.NeedsDataEntryForm;
        }
      }

      // A style with no record type reports false.
      return false;
    }

    public override string PropertyName
    {
      get { return "NeedsDataEntryForm"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return tmo is CheckinStyle;
    }

    public override System.Type Parameters
    {
      get
      {
        return null;
      }
    }
  }

}
