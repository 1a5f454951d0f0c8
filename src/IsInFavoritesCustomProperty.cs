/*
 * Reports whether a main object is in favorites. Any other kind of object gets false, so the read
 * never fails on the cast.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class IsInFavoritesCustomProperty : BaseCustomProperty
  {

    public override string PropertyName
    {
      get { return "IsInFavorites"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return tmo is TrimMainObject;
    }

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {

      if (tmo is TrimMainObject)
        return (tmo as TrimMainObject).IsInFavorites;

      return false;
    }
  }
}
