/*
 * Exposes an object's access control list as an editable custom property. GetProperty converts the
 * SDK list into the service model. updateProperty walks each function of the list's function enum.
 * For every function named in the incoming FunctionProfiles it applies the setting, reference
 * style and locations, then assigns the list back onto the object. For a record with a blank error
 * message, it then throws a WarningException if the updated list denies UpdateProperties. The
 * virtual getAccessControl and setAccessControl hooks are used by both paths and return or do
 * nothing for objects without ITrimAccessControl.
 */
using System;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.SDK;
using RecordFunction = IXVEVO.GARROLOR.ServiceModel.RecordFunction;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using SdkObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using ExObjectTypes = IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes;
using Database = IXVEVO.GARROLOR.SDK.Database;


namespace IXVEVO.GARROLOR.Service
{
    public class AccessControlCustomProperty: BaseCustomProperty
    {
        internal const string PROPERTY_NAME = "AccessControlList";
        public override string PropertyName { get { return PROPERTY_NAME; } }

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
        {
            return tmo is ITrimAccessControl;
        }

        protected virtual SDK.TrimAccessControlList getAccessControl(SDK.TrimObject tmo)
        {
            var accessControl = tmo as ITrimAccessControl;
            if (accessControl != null)
            {
                return accessControl.AccessControlList;
            }
            return null;
        }

        protected virtual void setAccessControl(SDK.TrimObject tmo, SDK.TrimAccessControlList acl)
        {
            var accessControl = tmo as ITrimAccessControl;
            if (accessControl != null)
            {
                accessControl.AccessControlList = acl;
            }
        }

        public override object GetProperty(SDK.TrimObject tmo, Database database, IMainObjectRequest request)
        {
            // IsUsedFor limits this property to ITrimAccessControl objects, so getAccessControl is
            // expected to return a list here.
            return getAccessControl(tmo).AccessControlToModel();
        }

        public override bool ReadOnly
        {
            get
            {
                return false;
            }
        }

        public override void updateProperty(SDK.TrimObject tmo, object val, ServiceModel.PropertySet request)
        {
            var acl = (ServiceModel.TrimAccessControlList)val;
            var tacl = getAccessControl(tmo);

            if (tacl != null)
            {
				// fe enumerates the function values, and fetp resolves the same enum name to a CLR
				// type in the SDK assembly, so each value can be turned into the member name used
				// as the key into FunctionProfiles.
				var fe = new SDK.Enum(tacl.FunctionEnum);
                var fetp = typeof(SDK.Record).Assembly.GetType(string.Format("IXVEVO.GARROLOR.SDK.{0}", tacl.FunctionEnum));
                using (var db = tmo.Database)
                {
                    foreach (var item in fe.GetItemArray())
                    {
                        var name = System.Enum.GetName(fetp, item.Value);
                        // Functions missing from the model, or every function when the map is
                        // null, keep their current settings.
                        if (acl.FunctionProfiles != null && acl.FunctionProfiles.ContainsKey(name))
                        {
                            var fap = acl.FunctionProfiles[name];
                            tacl.GetCurrentAccessControlSettings(item.Value);
                            // A None setting does not overwrite the current one. So a profile with
                            // Setting None and two locations keeps the existing setting and
                            // existing locations and only changes the reference style.
                            if (fap.Setting != ServiceModel.AccessControlSettings.None)
                                tacl.SetCurrentAccessControlSettings(item.Value, fap.Setting);
                            tacl.SetReferenceStyle(item.Value, fap.ReferenceStyle);
                            // An empty location list forces the setting to None even when a
                            // setting was just applied. For example, a profile with a real setting
                            // and zero locations ends up as None.
                            if (fap.Setting == ServiceModel.AccessControlSettings.None || fap.AccessLocations.Count == 0)
                            {
                                if (fap.AccessLocations.Count == 0)
                                    tacl.SetCurrentAccessControlSettings(item.Value, SDK.AccessControlSettings.None);
                            }
                            else
                            {
                                var locs = new LocationList();
                                foreach (var l in fap.AccessLocations)
                                {
                                    // Locations that do not resolve in the database are dropped
                                    // without error.
                                    var loc = l.FindTrimObject(db) as SDK.Location;
                                    if (loc != null)
                                        locs.Add(loc);
                                }
                                tacl.SetAccessLocations(item.Value, locs);
                            }
                        }
                    }

                    // The edited list is assigned back to the object before the access check below
                    // reads it from the record.
                    setAccessControl(tmo, tacl);
                    // The check runs only for records whose ErrorMessage is blank. It stops an
                    // update that would leave the caller unable to update the record's properties.
                    if (tmo is SDK.Record && string.IsNullOrWhiteSpace(((SDK.TrimMainObject)tmo).ErrorMessage))
                    {
                        if (!(tmo as SDK.Record).AccessControlList.GetAccessAllowed((int)RecordFunction.UpdateProperties))
                        {
                            throw new WarningException();
                        }
                    }
                }
            }
        }

   
    }
}
