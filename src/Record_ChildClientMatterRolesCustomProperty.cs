/*
 * Exposes a record's client-matter roles as a child collection. The role location property is
 * validated as a Location reference. Creating a child resolves that location, takes the role type
 * and adds a role through the record's ChildClientMatterRoles collection.
 */
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class Record_ChildClientMatterRolesCustomProperty : BaseChildCollectionCustomProperty
  {
    private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
    /// <summary>
    /// Built once per instance on the first read; later reads return the same dictionary.
    /// </summary>
    public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
    {
      get
      {
        if (_objectPropertyIdsToValidate == null)
        {
          _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
          _objectPropertyIdsToValidate.Add(PropertyIds.ClientMatterRole.ToString(), BaseObjectTypes.Location);
        }
        return _objectPropertyIdsToValidate;
      }
    }
    public override string[] PropertyIdsToValidate
    {
      get
      {
        return new string[] { PropertyIds.ClientMatterRole.ToString() };
      }
    }

    public override TrimChildObject NewChild(TrimChildObjectList list, ServiceModel.TrimObject childObject, TrimMainObject mainObject)
    {
      // The database is disposed when this block ends, after NewRole has returned its object.
      using (Database db = list.Database)
      {
        var cmrEntry = childObject as ServiceModel.RecordClientMatterRole;
        var loc = cmrEntry.RoleLocation.FindTrimObject(db) as Location;
        var srt = cmrEntry.RoleType.Value;

        // Only the list's database is used, and the role goes into the record's own collection, so
        // mainObject must be a Record.
        return (mainObject as Record).ChildClientMatterRoles.NewRole(loc, srt);
      }
    }

    public override ServiceModel.BaseObjectTypes ChildType
    {
      get { return ServiceModel.BaseObjectTypes.RecordClientMatterRole; }
    }

    public override string PropertyName
    {
      get { return "ChildClientMatterRoles"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is Record);
    }

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      return getChildCollection<ServiceModel.RecordClientMatterRole>(tmo, database, request);
    }

  }

}
