/*
 * Provides a writable Owner property for UserLabel objects. Reading always yields null. Writing
 * resolves the given location reference against the label's own database and passes the location
 * to the label's Init.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service;
using ServiceStack;
namespace IXVEVO.GARROLOR.Service.CustomProperties
{
    public class UserLabelOwnerCustomProperty : BaseCustomProperty
    {
        public override object GetProperty(TrimObject tmo, SDK.Database database, ServiceModel.IMainObjectRequest request)
        {
            return null;
             
        }

        public override bool ReadOnly
        {
            get
            {
                return false;
            }
        }

        public override string PropertyName
        {
            get { return "Owner"; }
        }

        public override void updateProperty(TrimObject tmo, object val, ServiceModel.PropertySet request)
        {
             // The database is the object's (the request's), so it is left open.
             SDK.Database db = (tmo as TrimPropertySet).Database;
             // Expects val to be a LocationRef that resolves to a Location. Any other value makes
             // the cast yield null before FindTrimObject is called.
             Location l = (val as ServiceModel.LocationRef ).FindTrimObject(db) as Location;

             var ul = tmo as UserLabel;
             ul.Init(l);
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo as UserLabel != null;
        }

        /// <summary>
        /// Returns true so that this definition is used in place of the built-in Owner property.
        /// </summary>
        internal override bool ReplaceStockProperty
        {
            get
            {
                return true;
            }
        }
    }

}
