/*
 * Supplies a ToolTip text for any object. It first uses the property that the object definition
 * names for tooltips, then the object's NameStringExtra, and finally its NameString.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using StringDisplayType = IXVEVO.GARROLOR.SDK.StringDisplayType;



namespace IXVEVO.GARROLOR.Service
{
   public class ToolTipCustomProperty : BaseCustomProperty
   {
      internal const string PROPERTY_NAME = "ToolTip";
      public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
      {
         // When a tooltip property is set, its normal display string is returned unless it is
         // empty. An empty value falls through to the name strings below.
         PropertyIds toolTipProperty = (new IXVEVO.GARROLOR.SDK.ObjectDef(tmo.TrimType, database)).ToolTipPropertyId;
         if (toolTipProperty != PropertyIds.Null)
         {
            string val = (tmo as TrimPropertySet).GetPropertyAsString(toolTipProperty, StringDisplayType.Normal, false);
            if (!string.IsNullOrEmpty(val))
               return val;
         }

         if (!string.IsNullOrEmpty(tmo.NameStringExtra))
         {
            return tmo.NameStringExtra;
         }
         return tmo.NameString;
      }


      public override string PropertyName
      {
         get { return PROPERTY_NAME; }
      }

      public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
      {
         // Applies to every object, since the fallbacks use NameStringExtra and NameString, which
         // are members of TrimObject.
         return true;
      }
   }
}
