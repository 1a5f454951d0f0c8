/*
 * Base for named computed properties that the service attaches to SDK objects. A subclass supplies
 * PropertyName and GetProperty. useCustomProperty and IsUsedFor decide whether it answers a
 * requested property name for a given object, and AvailableFor runs the same test to list the
 * service model types it applies to. getParameter and the TryGetParameter overloads read
 * per-request arguments from the request's CustomFieldParameters, ignoring case. The request
 * context and service defaults are passed in through the two setters and kept in protected fields
 * for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using System.Reflection;
namespace IXVEVO.GARROLOR.Service
{
    public abstract class BaseCustomProperty
    {
        /// <summary>
        /// Shared by every subclass. It is filled on the first AvailableFor read with the service
        /// model types deriving from TrimMainObject or TrimChildObject, then reused.
        /// </summary>
        private static Type[] _trimObjectTypes = null;
        protected ServiceStack.Web.IRequest _requestContext;
        protected IConfig _serviceDefaults;

        public abstract string PropertyName { get; }

        public abstract object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request);

        /// <summary>
        /// When true and an object is given, useCustomProperty and AvailableFor match against the
        /// trim type name followed by PropertyName instead of PropertyName alone.
        /// </summary>
        internal virtual bool ReplaceStockProperty { get { return false; } }
        /// <summary>
        /// The default rejects every object, so a subclass that does not override this is never
        /// matched when useCustomProperty is given an object.
        /// </summary>
        public virtual bool IsUsedFor(TrimObject tmo, string propName)
        {
            return false;
        }

        /// <summary>
        /// The name match ignores case. With tmo null only the plain PropertyName is compared and
        /// IsUsedFor is skipped. Example: PropertyName "Foo", ReplaceStockProperty true, trimType
        /// Record and an object given make the expected name "RecordFoo", so "recordfoo" matches
        /// but "Foo" does not.
        /// </summary>
        internal bool useCustomProperty(string propName, SDK.BaseObjectTypes trimType, TrimObject tmo = null)
        {
            var tmpPropName = this.PropertyName;
            if (this.ReplaceStockProperty && tmo != null)
            {
                tmpPropName = string.Format("{0}{1}", trimType, this.PropertyName);
            }

            return string.Equals(propName, tmpPropName, StringComparison.OrdinalIgnoreCase)
                && (tmo == null || this.IsUsedFor(tmo, propName));
        }

        #region [BaseCustomProperty{updateProperty}
        /// <summary>
        /// The default does nothing; the child collection base overrides this together with
        /// ReadOnly to write its children.
        /// </summary>
        public virtual void updateProperty(TrimObject tmo, object val, ServiceModel.PropertySet request)
        {
        }
        #endregion
        /// <summary>
        /// The result is rebuilt on every read and only the type scan is cached. Each candidate
        /// needs a same-named type in the SDK namespace and a public parameterless constructor,
        /// since one instance is created only to read its TrimType.
        /// </summary>
        public Type[] AvailableFor
        {
            get
            {
                if (_trimObjectTypes == null)
                    _trimObjectTypes = typeof(ServiceModel.Record).Assembly.GetTypes()
                        .Where(t => t.BaseType != null && (typeof(ServiceModel.TrimMainObject).IsAssignableFrom(t) || typeof(ServiceModel.TrimChildObject).IsAssignableFrom(t)))
                        .ToArray();
                var result = new List<Type>();
                foreach (var t in _trimObjectTypes)
                {
                    if (typeof(SDK.Record).Assembly.GetType("IXVEVO.GARROLOR.SDK." + t.Name) != null)
                    {
                        SDK.TrimObject tmo = null;
                        try
                        {
                            // The SDK object is created without running a constructor, so
                            // IsUsedFor can rely only on its runtime type, not on its state.
                            tmo = (SDK.TrimObject)FormatterServices.GetUninitializedObject(typeof(SDK.Record).Assembly.GetType("IXVEVO.GARROLOR.SDK." + t.Name));
                            var tb = (SDK.BaseObjectTypes)(Activator.CreateInstance(t) as ServiceModel.TrimObject).TrimType;
                            var tmpPropName = this.PropertyName;
                            // The prefix is added here as well as inside useCustomProperty, so
                            // both names carry the same prefix and compare equal.
                            if (this.ReplaceStockProperty)
                            {
                                tmpPropName = string.Format("{0}{1}", tb, this.PropertyName);
                            }
                            if (this.useCustomProperty(tmpPropName, tb, tmo))
                            {
                                // A registered overriding type takes the place of the stock
                                // service model type in the result.
                                var overridingType = ServiceAssemblies.Instance.GetOverridingType((ServiceModel.BaseObjectTypes)tb);

                                if (overridingType != null)
                                    result.Add(overridingType);
                                else
                                    result.Add(t);
                            }
                        }
                        finally
                        {
                            if (tmo != null)
                                tmo = null;
                        }
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Only a missing parameter yields false; a value that is present but cannot be parsed
        /// still throws the FormatException from getParameter.
        /// </summary>
        protected bool TryGetParameter(ServiceModel.IMainObjectRequest request, string parameterName, Type parameterType, ITrimDatabaseManager databaseManager, out object parameterValue)
        {
            parameterValue = null;
            try
            {
                parameterValue = getParameter(request, parameterName, parameterType, databaseManager);
                return true;
            }
            catch (ParameterRequiredException)
            {
                // do nothing
            }
            return false;
        }

        protected object getParameter(ServiceModel.IMainObjectRequest request, string parameterName, Type parameterType, ITrimDatabaseManager databaseManager)
        {
            // The lookup key is PropertyName, an underscore and parameterName, e.g.
            // "CanMakeInactive_NewInactiveDate".
            var parms = PropertyName + "_" + parameterName;
            if (request.CustomFieldParameters != null)
            {
                // Copied into a dictionary that ignores case, so the client's casing of the key
                // does not matter.
                var parmDic = new Dictionary<string, string>(request.CustomFieldParameters, StringComparer.InvariantCultureIgnoreCase);
                if (parmDic.ContainsKey(parms))
                {
                    try
                    {
                        // Enums are parsed with Enum.Parse and dates go through the database
                        // manager. Int64 and int treat null or empty text as zero, and any other
                        // type receives the raw string.
                        if (parameterType.IsEnum)
                            return System.Enum.Parse(parameterType, parmDic[parms]);

                        if (parameterType == typeof(TrimDateTime))
                            return databaseManager.ToTrimDateTime(parmDic[parms]);

                        if (parameterType == typeof(Int64))
                        {
                            if (string.IsNullOrEmpty(parmDic[parms]))
                                return 0L;
                            return XmlConvert.ToInt64(parmDic[parms]);
                        }
                        if (parameterType == typeof(int))
                        {
                            if (string.IsNullOrEmpty(parmDic[parms]))
                                return 0;
                            return XmlConvert.ToInt32(parmDic[parms]);
                        }

                        return parmDic[parms]; // just hope for the best.
                    }
                    catch (Exception ex)
                    {
                        // Any conversion failure is rethrown as a FormatException naming the full
                        // key, with the original exception as its inner exception.
                        throw new FormatException(string.Format(Framework.Services.Strings.Error_Unable_To_Parse, parms), ex);
                    }
                }
            }

            // Reached when the request carries no parameters or lacks the key.
            throw new ParameterRequiredException(parms);
        }

        /// <summary>
        /// Unlike the other overload, the key is used as given with no PropertyName prefix and no
        /// conversion, and a null request simply yields false.
        /// </summary>
        protected bool TryGetParameter(ServiceModel.IMainObjectRequest request, string parameterName, out string parameterValue)
        {
            parameterValue = null;
            if (request != null && request.CustomFieldParameters != null)
            {
                var parmDic = new Dictionary<string, string>(request.CustomFieldParameters, StringComparer.InvariantCultureIgnoreCase);
                if (parmDic.ContainsKey(parameterName))
                {
                    parameterValue = parmDic[parameterName];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Read-only unless overridden; the child collection base returns false so that
        /// updateProperty can write.
        /// </summary>
        public virtual bool ReadOnly { get { return true; } }

        /// <summary>
        /// Indicates the format
        /// </summary>
        public virtual ServiceModel.PropertyOrFieldFormat? Format { get { return null; } }

        public virtual ServiceModel.BaseObjectTypes ObjectType { get { return ServiceModel.BaseObjectTypes.Unknown; } }

        public virtual string DisplayName { get { return null; } }

        /// <summary>
        /// Type describing the parameters a caller may pass, such as CanMakeInactiveParameters, or
        /// null when there are none.
        /// </summary>
        public virtual Type Parameters { get { return null; } }

        /// <summary>
        /// Stored for subclasses; the child collection base passes it on when it updates children.
        /// </summary>
        public void SetRequestContext(ServiceStack.Web.IRequest requestContext)
        {
            this._requestContext = requestContext;
        }
        public void SetServiceDefaults(IConfig serviceDefaults)
        {
            this._serviceDefaults = serviceDefaults;
        }

    }
}
