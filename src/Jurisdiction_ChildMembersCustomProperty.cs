/*
 * Exposes a jurisdiction's member list as a child collection. Reads go through the shared
 * getChildCollection helper. A new entry is created by resolving the submitted member's
 * jurisdiction reference and passing it to the list's New method. The validation map ties the
 * member-jurisdiction property id to the Jurisdiction type.
 */
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class Jurisdiction_ChildMembersCustomProperty : BaseChildCollectionCustomProperty
  {
    private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
    public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
    {
      get
      {
        // The map is built once per instance, on first access, and later calls return the same
        // dictionary.
        if (_objectPropertyIdsToValidate == null)
        {
          _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
          _objectPropertyIdsToValidate.Add(PropertyIds.JurisdictionMemberJurisdiction.ToString(), BaseObjectTypes.Jurisdiction);
        }
        return _objectPropertyIdsToValidate;
      }
    }


    /// <summary>
    /// The list's database is the request's, so it is left open.
    /// </summary>
    public override TrimChildObject NewChild(TrimChildObjectList list, ServiceModel.TrimObject childObject, TrimMainObject mainObject)
    {
      Database db = list.Database;
      ServiceModel.JurisdictionMember jmEntry = childObject as ServiceModel.JurisdictionMember;
      // A jurisdiction reference that cannot be found has already been refused by Validate.
      var jc = jmEntry.Jurisdiction.FindTrimObject(db) as Jurisdiction;
      // The list must be a JurisdictionMembers list for this cast to succeed.
      return (list as JurisdictionMembers).New(jc);
    }

    public override ServiceModel.BaseObjectTypes ChildType
    {
      // Tells the base class which service-model type the entries have.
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
