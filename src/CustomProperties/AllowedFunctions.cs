/*
 * Reports which access-control functions the current user may use on an object, as a read-only
 * custom property named AllowedAccessControls. IsUsedFor limits it to objects that implement
 * ITrimAccessControl. GetProperty walks every item of the object's function enumeration and keeps
 * the names the access control list allows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service.CustomProperties
{
    [Api("Get the list of access controls available on this object for the current user.")]
    public class AllowedFunctions : BaseCustomProperty
    {
        internal const string PROPERTY_NAME = "AllowedAccessControls";
        public override string PropertyName
        {
            get { return PROPERTY_NAME; }
        }
        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            // GetProperty casts with the same test and does not check for null, so it depends on
            // this having returned true.
            return (tmo as ITrimAccessControl) != null;
        }
        public override object GetProperty(TrimObject tmo, SDK.Database database, ServiceModel.IMainObjectRequest request)
        {
            List<string> functions = new List<string>();

            TrimAccessControlList acl = (tmo as ITrimAccessControl).AccessControlList;

            // The item list comes from the list's own FunctionEnum, so each kind of object reports
            // its own set of functions.
            foreach(EnumItem item in new SDK.Enum(acl.FunctionEnum).GetItemArray())
            {
                if (acl.GetAccessAllowed(item.Value))
                {
                    functions.Add(item.Name);
                }
            }
            // Returns an empty array, not null, when no function is allowed.
            return functions.ToArray();
        }
        public override bool ReadOnly
        {
            get
            {
                return true;
            }
        }
 
    }
}
