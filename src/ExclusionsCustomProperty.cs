/*
 * Reads and writes the set of locations excluded from a record. A read converts the record's
 * Exclusions to the service model. A write resolves each submitted location reference against the
 * object's database into a fresh LocationList, which replaces the whole existing set.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;

namespace IXVEVO.GARROLOR.Service
{
  [ServiceStack.Api("Gets or sets a list of locations that have been specified as being excluded access due to conflicts of interest in a matter.")]
  public class ExclusionsCustomProperty : BaseCustomProperty
  {

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      var record = tmo as Record;
      if (record != null)
      {
        return record.Exclusions.ToModel(request);
      }

      return null;

    }

    public override bool ReadOnly
    {
      get { return false; }
    }

    public override void updateProperty(TrimObject tmo, object val, ServiceModel.PropertySet request)
    {
      var record = tmo as Record;
      ServiceModel.LocationRef[] locations = val as ServiceModel.LocationRef[];
      // A new list is always built, so a null or non-array value clears the exclusions rather than
      // leaving them unchanged.
      LocationList newExclusions = new LocationList();
      if (locations != null)
      {
        foreach (ServiceModel.LocationRef loc in locations)
        {
          // can throw an exception if we could not find the location
          Location foundLoc = loc.FindTrimObject(tmo.Database) as Location;
          newExclusions.Add(foundLoc);
        }
      }
      // A non-record object gets no assignment, although its references were still resolved above.
      if (record != null)
        record.Exclusions = newExclusions;
    }

    public override string PropertyName
    {
      get { return "Exclusions"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return tmo is Record;
    }

    public override System.Type Parameters
    {
      get { return null; }
    }

  }
}
