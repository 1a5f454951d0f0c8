using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  /// <summary>
  /// Child collection for a jurisdiction's members, each referring to another jurisdiction.
  /// </summary>
  public class Jurisdiction_ChildMembersCustomProperty : BaseChildCollectionCustomProperty
  {
    private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
    public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
    {
      get
      {
        // Built on first use and then cached per instance.
        if (_objectPropertyIdsToValidate == null)
        {
          _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
          _objectPropertyIdsToValidate.Add(PropertyIds.LocationType.ToString(), BaseObjectTypes.Jurisdiction);
        }
        return _objectPropertyIdsToValidate;
      }
    }


    /// <summary>
    /// The database wrapping the list is disposed here once the member has been created.
    /// </summary>
    public override TrimChildObject NewChild(TrimChildObjectList list, ServiceModel.TrimObject childObject, TrimMainObject mainObject)
    {
      using (Database db = list.Database)
      {
        ServiceModel.JurisdictionMember jmEntry = childObject as ServiceModel.JurisdictionMember;
        // A jurisdiction reference that is missing or of another type gives null and is passed on
        // to New as null.
        var jc = jmEntry.Jurisdiction.FindTrimObject(db) as Jurisdiction;
        return (list as JurisdictionMembers).New(jc);
      }
    }

    public override ServiceModel.BaseObjectTypes ChildType
    {
      get { return ServiceModel.BaseObjectTypes.JurisdictionMember; }
    }

    public override string PropertyName
    {
      get { return "ChildMembers"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is Jurisdiction);
    }

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      return getChildCollection<ServiceModel.JurisdictionMember>(tmo, database, request);
    }

  }

}
