/*
 * Exposes any object's icon by copying its attributes into a new service-model TrimIcon, so
 * callers get a separate model object.
 */
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class IconCustomProperty : BaseCustomProperty
  {

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      TrimIcon icon = tmo.Icon;
      return new ServiceModel.TrimIcon()
      {
        FileType = icon.FileType, 
        Id = icon.Id,
        IsFileTypeIcon = icon.IsFileTypeIcon,
        IsInternalIcon = icon.IsInternalIcon,
        IsValid = icon.IsValid
      };
    }

    public override string PropertyName
    {
      get { return "Icon"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      // Applies to every non-null object.
      return tmo != null;
    }
  }

}
