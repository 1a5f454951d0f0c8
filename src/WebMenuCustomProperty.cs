/*
 * Exposes a web-client menu for any object. A TrimDatabaseManager is built around a database, and
 * GetObjectWebMenu and SetObjectWebMenu read and write the menu through it.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using System;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
using MenuPopup = IXVEVO.GARROLOR.ServiceModel.MenuPopup;

namespace IXVEVO.GARROLOR.Service
{
    [Api(Description = "Menu items for use in Web Client.")]
    public class WebMenuCustomProperty : BaseCustomProperty
    {
        public override void updateProperty(TrimObject tmo, object val, PropertySet request)
        {
            // The object's database is the request's, so it is left open.
            var manager = new TrimDatabaseManager(tmo.Database);
            // If val is not a MenuPopup, the cast passes null to the manager.
            manager.SetObjectWebMenu(tmo, val as MenuPopup);
        }

        public override object GetProperty(TrimObject tmo, Database database, IMainObjectRequest request)
        {
            // The read uses the database supplied with the request, while the update takes it from
            // the object.
            var manager = new TrimDatabaseManager(database);
            return manager.GetObjectWebMenu(tmo);
        }

        public override string PropertyName
        {
            get
            {
                return "WebMenu";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            // For any TrimObject;
            return tmo != null;
        }
        public override Type Parameters 
        {
            get
            {
                return null;
            }
        }
    }
}
