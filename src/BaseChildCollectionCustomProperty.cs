using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ServiceStack;
using IXVEVO.GARROLOR.SDK;
namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Base for custom properties that expose a child collection of a main object and apply client
    /// edits to it, creating, updating or deleting each child.
    /// </summary>
    public abstract partial class BaseChildCollectionCustomProperty : BaseCustomProperty
    {
        public abstract ServiceModel.BaseObjectTypes ChildType { get; }
        /// <summary>
        /// Names to check for null before a new child is created; either the .NET property name or
        /// its data member name may be listed.
        /// </summary>
        public virtual string[] PropertyIdsToValidate { get { return new string[] { }; } }
        /// <summary>
        /// Maps a property name to the object type reported when its reference cannot be resolved
        /// in the database.
        /// </summary>
        public virtual Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate { get { return new Dictionary<string, BaseObjectTypes>(); } }
        private bool ValidateThis(PropertyInfo pinfo, string[] validationList)
        {
            // try to match the property ID, not the IXVEVO property.
            if (validationList.Contains(pinfo.Name))
                return true;
            var dm = pinfo.GetDataMember();
            if (dm != null && validationList.Contains(dm.Name))
                return true;
            return false;
        }

        /// <summary>
        /// Runs only for new children; it throws on the first property that fails, so later
        /// properties are never checked.
        /// </summary>
        private void Validate(ServiceModel.TrimObject childObject, Database database)
        {
            foreach (var p in childObject.GetType().GetPublicProperties())
            {
                if (ValidateThis(p, PropertyIdsToValidate)) // Property marked as mandatory
                {
                    var val = p.GetValue(childObject, null);
                    if (val == null) // If the property is null then its not been specified as required.
                        throw new ParameterRequiredException(p.Name);
                }
                if (ValidateThis(p, ObjectPropertyIdsToValidate.Keys.ToArray()))
                {
                    var val = p.GetValue(childObject, null) as ServiceModel.TrimMainObjectRef;
                    try
                    {
                        // Any failure here, including a null reference, is reported as a missing
                        // required object rather than passed on.
                        val.FindTrimObject(database);
                    }
                    catch
                    {
                        // get the property name (as referenced in the IXVEVO (not the .NET)
                        var propFullName = p.GetDataMember().Name;
                        // The entry may be keyed by the data member name or the .NET property
                        // name, as ValidateThis matched it.
                        var kv = ObjectPropertyIdsToValidate.First(kk => kk.Key == propFullName || kk.Key == p.Name);
                        throw new ObjectRequiredException(database, (SDK.PropertyIds)System.Enum.Parse(typeof(SDK.PropertyIds), propFullName), kv.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for child types that need no constructor, which makes the caller skip the
        /// update; any other type must override this.
        /// </summary>
        public virtual SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
        {
            if (NoConstructorRequired.Contains(this.ChildType))
                return null;
            throw new NotSupportedException();
        }

        private void updateChild(SDK.TrimObject tmo, ServiceModel.TrimChildObject childObject, SDK.TrimChildObject sdkChild)
        {
            // The object's database is the request's, so it is left open.
            var updater = new TrimChildObjectUpdater(new TrimDatabaseManager(tmo.Database));
            updater.update(childObject, sdkChild, tmo as SDK.TrimMainObject, this._requestContext);
        }

        private ServiceModel.BaseObjectTypes[] NoConstructorRequired = new ServiceModel.BaseObjectTypes[] { ServiceModel.BaseObjectTypes.AlertDetail, ServiceModel.BaseObjectTypes.WebLink };
        public override bool ReadOnly { get { return false; } }

        /// <summary>
        /// Sets a SDK.ChildObjectCollection property to the set of childs described by the childs of type ServiceModel.ChildObjectCollection[typeOfObject].
        /// </summary>
        public override void updateProperty(SDK.TrimObject tmo, object val, ServiceModel.PropertySet request)
        {
            // Each entry is applied in order against the live SDK collection, so an earlier
            // deletion or creation can affect later lookups.
            var sdkChildCollection = (tmo as SDK.TrimMainObject).GetChildObjectList((SDK.BaseObjectTypes)this.ChildType);
            var serviceChildCollection = val as System.Collections.IList;
            foreach (ServiceModel.TrimChildObject child in serviceChildCollection)
            {
                // A Uri of zero marks a child the client wants created; creating and deleting it
                // in one request does nothing.
                if (child.Uri == 0) // create this child
                {
                    if (!child.Delete)
                    {
                        // check for required properties:
                        Validate(child, tmo.Database);

                        // Delete = true on NEW is nop.
                        var sdkChild = NewChild(sdkChildCollection, child, tmo as SDK.TrimMainObject);
                        if (sdkChild != null)
                            updateChild(tmo, child, sdkChild);
                    }
                }
                else // find existing
                {
                    SDK.TrimChildObject sdkChild = sdkChildCollection.FindChildByUri(child.Uri);
                    // A Uri not found in the collection is ignored without error.
                    if (sdkChild != null)
                    {
                        if (child.Delete)
                            sdkChild.Delete();
                        else
                            updateChild(tmo, child, sdkChild);
                    }
                }
            }
        }
        protected virtual Web.Configuration.ServiceDefaults ServiceDefaults
        {
            get
            {
                return HostContext.AppHost.TryResolve<Interfaces.IServiceDefaultsFactory>().GetDefaults();
            }
        }
        public SearchPropAndFieldDefs PropList { get; private set; }
    }
}
