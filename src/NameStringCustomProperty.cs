using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  /// <summary>
  /// Returns the object's name string, or an empty string when reading it throws.
  /// </summary>
  public class NameStringCustomProperty : BaseCustomProperty
  {

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {

      try
      {
        return tmo.NameString;
      }
      catch (Exception)
      {
        // HPRMCLIENT-78
        // Historically its been possible for historical object TrimObjects to be constructed without a namestring.
        // For example an history list that refers to an record's classfication at a point of time where 
        // the Classification has ben deleted.
        // In this case,  don't worry about it, just return empty string.
        return "";
      }


    }

    public override string PropertyName
    {
      get { return "NameString"; }
    }

    /// <summary>
    /// Used for every object, so this property is always present.
    /// </summary>
    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return true;
    }
  }

}
