/*
 * Exposes a main object's PossiblyHasSubordinates flag. GetProperty checks IsUsedFor again, so any
 * other object yields false instead of failing the cast.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class PossiblyHasSubordinatesCustomProperty : BaseCustomProperty
  {

    public override string PropertyName
    {
      get { return "PossiblyHasSubordinates"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is TrimMainObject);
    }

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {

      if (IsUsedFor(tmo, null))
        return (tmo as TrimMainObject).PossiblyHasSubordinates;
      else
        return false;

    }

  }
}
