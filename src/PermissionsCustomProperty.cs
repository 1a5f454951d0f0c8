/*
 * Builds, for a location, a map from each item of the UserPermissions enumeration to whether that
 * location holds the permission.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class PermissionsCustomProperty : BaseCustomProperty
  {

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {

      // The UserPermissions list contains permissions that made not all apply to all types of TrimObject
      ServiceModel.PermissionsDictionary rtnVal = new ServiceModel.PermissionsDictionary();
      var ue = new Enum(AllEnumerations.UserPermissions);
      foreach (EnumItem e in ue.GetItemArray())
      {
        // Each item's value is cast by number to both the service-model and the SDK enum, so the
        // two enums must share the same numbering.
        rtnVal.Add((ServiceModel.UserPermissions)e.Value, (tmo as Location).HasPermission((IXVEVO.GARROLOR.SDK.UserPermissions)e.Value));

      }

      return rtnVal;
    }

    public override string PropertyName
    {
      get { return "permissions"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is Location);
    }
  }
}
