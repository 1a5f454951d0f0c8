/*
 * Builds service-model objects from SDK objects for a request. Convert walks the requested
 * property names and sends each one that matches a data-member property on the target type through
 * GetTrimPropValue, which reads a built-in or custom property; every other name goes through
 * AddField and getField as a user field. Nested object values become their own service objects in
 * GetRawObjectValue, which calls Convert again with forRef set, so the per-field counters in
 * _fieldTrimObjectUrn carry over and cap nesting. Those counters, _propertyNotAfield and PropList
 * are shared by all calls on one converter, while the property-info and default-property caches
 * are static and locked.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Database = IXVEVO.GARROLOR.SDK.Database;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;
using AllEnumerations = IXVEVO.GARROLOR.SDK.AllEnumerations;
using UserOptionSetIds = IXVEVO.GARROLOR.ServiceModel.UserOptionSetIds;
using Enum = System.Enum;
using UserFieldFormats = IXVEVO.GARROLOR.SDK.UserFieldFormats;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using TrimChildObject = IXVEVO.GARROLOR.SDK.TrimChildObject;
using TrimMainObjectSearch = IXVEVO.GARROLOR.ServiceModel.TrimMainObjectSearch;
using PropertyFormats = IXVEVO.GARROLOR.SDK.PropertyFormats;
using EnumItem = IXVEVO.GARROLOR.SDK.EnumItem;
using StringDisplayType = IXVEVO.GARROLOR.ServiceModel.StringDisplayType;

namespace IXVEVO.GARROLOR.Service {
    public class PropertyConverter
    {
        private Database _database;
        private IConfig _serviceConfig;
        private TrimDatabaseManager trimDatabaseManager;

        /// <summary>
        /// Collects, per object type, the property and field names reported by child-collection
        /// custom properties met during conversion; nothing in this class removes entries.
        /// </summary>
        public SearchPropAndFieldDefs PropList { get; private set; }

        public PropertyConverter(Database database)
        {

            _database = database;
            PropList = new SearchPropAndFieldDefs();
            trimDatabaseManager = new TrimDatabaseManager(_database);
            // This configuration is read only to fill the static default-property cache the first
            // time a type asks for it.
            _serviceConfig = ConfigManager.GetConfig();
        }
        private static Dictionary<string, Dictionary<string, PropertyInfo>> cachedPropertyInfos =
            new Dictionary<string, Dictionary<string, PropertyInfo>>();

        /// <summary>
        /// Maps camel-cased data-member names to properties for a type, cached statically by the
        /// type's short name, so two types with the same Name share one entry; the cache is locked
        /// while used.
        /// </summary>
        public static Dictionary<string, PropertyInfo> getPropertyInfos(Type requestType) {

            // Every read and write of the static cache happens under this lock, so concurrent
            // callers never fill the dictionary at the same time.
            lock (cachedPropertyInfos) {
                if (!cachedPropertyInfos.ContainsKey(requestType.Name)) {

                    // Keys compare case-insensitively, so a lookup by a PascalCase name such as
                    // RecordTitle still finds the camel-cased key recordTitle.
                    var results = new Dictionary<string, PropertyInfo>(PclExport.Instance.InvariantComparerIgnoreCase);
                    foreach (var propertyInfo in requestType.GetProperties()) {

                        string name = propertyInfo.Name;
                        // Only readable properties carrying DataMember, declared or inherited, are
                        // mapped; a requested name matching no key is later treated as a user
                        // field.
                        if (propertyInfo.CanRead && propertyInfo.IsDefined(typeof(System.Runtime.Serialization.DataMemberAttribute), true)) {

                            var dataMember = propertyInfo.FirstAttribute<System.Runtime.Serialization.DataMemberAttribute>();
                            // An explicit DataMember Name replaces the property name before
                            // camel-casing; an empty or missing one keeps the CLR name.
                            if (!string.IsNullOrEmpty(dataMember.Name)) {

                                name = dataMember.Name;
                            }

                            // When two properties give the same key, the later one in
                            // GetProperties order replaces the earlier.
                            results[name.ToCamelCase()] = propertyInfo;
                        }
                    }

                    cachedPropertyInfos[requestType.Name] = results;
                }
                return cachedPropertyInfos[requestType.Name];
            }
        }

        /// <summary>
        /// Counts, per field definition Uri, how often an object-format field has been expanded; a
        /// top-level Convert resets it and nested ones keep it.
        /// </summary>
        private Dictionary<long, int> _fieldTrimObjectUrn = new Dictionary<long, int>();

        /// <summary>
        /// Names that have matched a data-member property on any type converted by this instance;
        /// it is never cleared, so such a name is never tried as a user field afterwards, even on a
        /// type where it matches no property.
        /// </summary>
        private HashSet<string> _propertyNotAfield = new HashSet<string>();

        /// <summary>
        /// Counts one more expansion of an object-format field and allows it while the count is
        /// below 6: the first five calls for a Uri return true, the sixth and later return false.
        /// Other formats pass without being counted.
        /// </summary>
        private bool isWithinRecursionLimit(FieldDefinition fieldDefinition) {

            if (fieldDefinition.Format == UserFieldFormats.Object) {

                if (!_fieldTrimObjectUrn.ContainsKey(fieldDefinition.Uri)) {
                    _fieldTrimObjectUrn.Add(fieldDefinition.Uri, 1);
                }
                else {
                    _fieldTrimObjectUrn[fieldDefinition.Uri] = _fieldTrimObjectUrn[fieldDefinition.Uri] + 1;
                }

                return _fieldTrimObjectUrn[fieldDefinition.Uri] < 6;
            }
            return true;
        }

        /// <summary>
        /// Builds the value for one user field: first an empty property whose type follows the
        /// field format, then its raw value and display string as the request asks. It returns null
        /// when either read throws, and for a format outside these cases property stays null, so
        /// the result is null too.
        /// </summary>
        private ITrimProperty getField(TrimObject tmo, FieldDefinition fieldDefinition, IMainObjectRequest request) {

            ITrimProperty property = null;

            switch (fieldDefinition.Format) {
                case UserFieldFormats.String:
                case UserFieldFormats.Text:
                case UserFieldFormats.Xml:
                case UserFieldFormats.Geography:
                    property = new TrimStringProperty();
                    break;

                case UserFieldFormats.Number:
                    property = new TrimProperty<int>();
                    break;

                case UserFieldFormats.BigNumber:
                    property = new TrimProperty<long>();
                    break;

                case UserFieldFormats.Boolean:
                    property = new TrimProperty<bool>();
                    break;

                case UserFieldFormats.Currency:
                    property = new TrimProperty<decimal>();
                    break;

                case UserFieldFormats.Decimal:
                    property = new TrimProperty<decimal>();
                    break;

                case UserFieldFormats.Datetime:
                    property = new IXVEVO.GARROLOR.ServiceModel.TrimDateTime();
                    break;

                case UserFieldFormats.Date:
                    property = new IXVEVO.GARROLOR.ServiceModel.TrimDateTime();
                    break;

                case UserFieldFormats.Object:
                    // Object fields start as an empty reference of the field's object type, which
                    // the raw branch below may replace with a fully converted object.
                    property = (ServiceAssemblies.Instance.NewTrimObject((IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)fieldDefinition.ObjectType, true) as TrimMainObjectRef);
                    break;
            }

            if (request.IncludeRawProperty()) {

                UserFieldValue fieldValue = null;
                try {
                    fieldValue = (tmo as ITrimUserFields).GetFieldValue(fieldDefinition);
                }
                catch {
                    //Collection field not selected
                    return null;
                }

                // A null field value keeps the empty property from the first switch, so the field
                // is still returned, just without a raw value.
                if (fieldValue != null) {

                    switch (fieldDefinition.Format) {
                        case UserFieldFormats.String:
                        case UserFieldFormats.Text:
                        case UserFieldFormats.Xml:
                        case UserFieldFormats.Geography:
                            ((TrimStringProperty)property).Value = fieldValue.AsString();
                            break;

                        case UserFieldFormats.Number:
                            ((TrimProperty<int>)property).Value = fieldValue.AsInt();
                            break;

                        case UserFieldFormats.BigNumber:
                            ((TrimProperty<long>)property).Value = fieldValue.AsLong();
                            break;

                        case UserFieldFormats.Boolean:
                            ((TrimProperty<bool>)property).Value = fieldValue.AsBool();
                            break;

                        case UserFieldFormats.Currency:
                            ((TrimProperty<decimal>)property).Value = (decimal)fieldValue.AsCurrency();
                            break;

                        case UserFieldFormats.Decimal:
                            ((TrimProperty<decimal>)property).Value = fieldValue.AsDecimal();
                            break;

                        case UserFieldFormats.Date:
                        case UserFieldFormats.Datetime:
                            // The SDK date is converted to UTC by the database manager, and its
                            // clear flags are copied unchanged.
                            var fieldTrimDateTime = fieldValue.AsDate();
                            ((IXVEVO.GARROLOR.ServiceModel.TrimDateTime)property).DateTime = trimDatabaseManager.ToUtc(fieldTrimDateTime);
                            ((IXVEVO.GARROLOR.ServiceModel.TrimDateTime)property).IsClear = fieldTrimDateTime.IsClear;
                            ((IXVEVO.GARROLOR.ServiceModel.TrimDateTime)property).IsTimeClear = fieldTrimDateTime.IsTimeClear;
                            break;

                        case UserFieldFormats.Object:
                            var tmoInner = fieldValue.AsTrimObject();

                            // Within the limit the referenced object is fully converted using the
                            // request's descendant property list, or the type defaults when that
                            // list is null; past the limit only the Uri is set, which stops
                            // endless nesting through fields that refer back to the same kinds of
                            // objects.
                            if (isWithinRecursionLimit(fieldDefinition)) {
                                property = GetRawObjectValue(tmoInner, request.DescendantProperties) as TrimMainObjectRef;
                            }
                            else {
                                (property as TrimMainObjectRef).Uri = tmoInner.Uri;
                            }
                            break;
                    }
                }
            }

            if (request.IncludeStringProperty()) {

                StringDisplayType sdt = StringDisplayType.Default;
                if (request.StringDisplayType.HasValue) {
                    if (request.StringDisplayType.HasValue)
                        sdt = request.StringDisplayType.Value;
                }

                try {
                    // The request's display type is cast by numeric value onto the SDK enum of the
                    // same name.
                    property.StringValue = (tmo as ITrimUserFields).GetFieldValueAsString(fieldDefinition, (SDK.StringDisplayType)sdt, false);
                }
                catch {
                    //Collection field not selected
                    return null;
                }
            }
            return property;
        }

        /// <summary>
        /// Resolves one property for an object already sent out: it reloads the SDK object by type
        /// and Uri, descends to the child object when the injector names one, and returns the value
        /// from the private overload, or null when that overload gives none.
        /// </summary>
        public object GetTrimPropValue(TrimPropertyId propName, Type propertyType, IPropertyInjector propertyInjector, IMainObjectRequest request) {

            var baseTrimType = (IXVEVO.GARROLOR.SDK.BaseObjectTypes)propertyInjector.TrimObject.TrimType;
            long baseTrimUri = propertyInjector.TrimObject.Uri;

            TrimMainObject tmoBase = _database.FindTrimObjectByUri(baseTrimType, baseTrimUri);

            object propVal = null;
            if (propertyInjector.ChildObject != null) {

                var childType = (IXVEVO.GARROLOR.SDK.BaseObjectTypes)propertyInjector.ChildObject.TrimType;
                TrimChildObject tmoChild = tmoBase.GetChildObjectList(childType).FindChildByUri(propertyInjector.ChildObject.Uri);
                if (GetTrimPropValue(propName, propertyType, tmoChild, request, out propVal)) {
                    return propVal;
                }
            }
            else if (GetTrimPropValue(propName, propertyType, tmoBase, request, out propVal)) {
                return propVal;
            }
            return null;
        }

        /// <summary>
        /// Fills propVal for one property and reports whether it applies. Ids 0 and 1290 take the
        /// custom-property branch. Any other id returns true even when the request asks for neither
        /// raw nor string values, with propVal left null. Custom properties are only looked up when
        /// the object is a TrimObject.
        /// </summary>
        private bool GetTrimPropValue(TrimPropertyId propName, Type propertyType, TrimPropertySet tmo, IMainObjectRequest request, out object propVal) {
            propVal = null;

            if (propName.PropertyId != 0 && (int)propName.PropertyId != 1290)//Neither a field nor a custom prop
            {
                if (request.IncludeRawProperty()) {
                    propVal = getRawPropValue(propName.PropertyId, tmo, request.DescendantProperties);
                }
                if (request.IncludeStringProperty()) {
                    if(propVal == null) {
                        // When no raw value was built, either because raw was not asked for or
                        // because it came back null, an empty instance of the target type carries
                        // just the string; that type needs a public parameterless constructor and
                        // must implement ITrimProperty.
                        propVal = Activator.CreateInstance(propertyType);
                    }
                    (propVal as ITrimProperty).StringValue = tmo.GetPropertyAsString(propName.PropertyId, request.GetStringDisplayType(), false);
                }
                return true;
            }
            else {
                if (tmo is TrimObject) {
                    //Get custom properties
                    propVal = getCustomProperty(tmo as TrimObject, propName.PropertyName, request);
                    if (propVal != null) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reloads the SDK object from the service object's type and Uri before adding the field.
        /// </summary>
        public string AddField(string propName, ITrimObject trimObject, IMainObjectRequest request) {

            TrimMainObject tmo = _database.FindTrimObjectByUri((IXVEVO.GARROLOR.SDK.BaseObjectTypes)trimObject.TrimType, trimObject.Uri);
            return AddField(propName, tmo, trimObject, request);
        }

        /// <summary>
        /// Adds one user field to trimObject.Fields. It returns the field's search clause name when
        /// the field was found and not yet present, even if getField gave null and nothing was
        /// stored. It returns null when no definition matches or the entry already exists.
        /// </summary>
        private string AddField(string propName, TrimObject tmo, ITrimObject trimObject, IMainObjectRequest request) {

            FieldDefinition fd;
            bool fieldFullName;
            if (trimDatabaseManager.FindFieldDefinitionbyServiceName(tmo, propName, out fd, out fieldFullName)) {

                if (trimObject.Fields == null) {
                    trimObject.Fields = new FieldDictionary();
                }

                // The duplicate check uses the name the entry is stored under: propName when the
                // full name matched, else the search clause name.
                if (!trimObject.Fields.ContainsKey(fieldFullName ? propName : fd.SearchClauseName)) {

                    var property = getField(tmo, fd, request);
                    if (property != null) {
                        //set result
                        trimObject.Fields.Add(fieldFullName ? propName : fd.SearchClauseName, property);
                    }
                    return fd.SearchClauseName;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills a user-options object of the given set with raw values only, no display strings,
        /// for each property id whose name matches one of its data members.
        /// </summary>
        public IUserOptions Convert(TrimUserOptionSet tmo, IEnumerable<IXVEVO.GARROLOR.SDK.PropertyIds> propertyBuilder, UserOptionSetIds optionsSetId) {

            var useroption = UserOptionConstructor.MakeUserOptions(optionsSetId);

            var request = new TrimMainObjectSearch() {
                PropertyValue = PropertyType.Raw
            };

            var propInfos = getPropertyInfos(useroption.GetType());
            foreach (var prop in propertyBuilder) {

                TrimPropertyId propName = new TrimPropertyId(prop);

                // PropertyName here is the id's enum name, the same text as prop.ToString() below;
                // the case-insensitive keys let it match the camel-cased data-member name.
                if (propInfos.ContainsKey(propName.PropertyName)) {

                    object propVal = null;
                    if (GetTrimPropValue(propName, propInfos[prop.ToString()].PropertyType, tmo, request, out propVal)) {
                        propInfos[prop.ToString()].SetValue(useroption, propVal, null);
                    }
                }
            }

            return useroption;
        }


        /// <summary>
        /// Converts one SDK object into a new service object of request.TrimType, filling requested
        /// data-member properties and user fields.
        /// </summary>
        public ITrimObject Convert(TrimObject tmo, IMainObjectRequest request, IEnumerable<string> propertyBuilder, bool forRef = false, Type forType = null) {


            // Top-level calls restart the object-field counters; nested calls from
            // GetRawObjectValue pass forRef true, so the counts span the whole converted tree.
            if (!forRef) {
                _fieldTrimObjectUrn = new Dictionary<long, int>();
            }

            // A non-default display type with no value mode chosen turns on both raw and string
            // values; this changes the caller's request object.
            if (request.StringDisplayType != StringDisplayType.Default) {
                if (request.PropertyValue == null) {
                    request.PropertyValue = PropertyType.Both;
                }
            }

            var trimObject = ServiceAssemblies.Instance.NewTrimObject(request.TrimType, forRef);
            var propInfos = getPropertyInfos(trimObject.GetType());

            // A failure to copy the Uri is ignored, and the object is still built and returned.
            try {
                trimObject.Uri = tmo.Uri;
            }
            catch { }

            // Blank names are skipped, and uri is skipped because it was copied above.
            foreach (var prop in propertyBuilder.Where(pp => !string.IsNullOrWhiteSpace(pp))) {
                if (!string.Equals(prop, "uri", StringComparison.OrdinalIgnoreCase)) {
                    // The name is resolved against the request's object type; an unknown name
                    // keeps its text and is tried as a data member, then as a field.
                    TrimPropertyId propName = new TrimPropertyId(prop, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)request.TrimType);

                    PropertyInfo pinfo;
                    if (propInfos.TryGetValue(propName.PropertyName, out pinfo)) {

                        // The name is recorded before its value is read, so it counts as a data
                        // member even when no value gets set.
                        _propertyNotAfield.Add(prop);
                        object propVal;
                        if (GetTrimPropValue(propName, pinfo.PropertyType, tmo, request, out propVal)) {
                            pinfo.SetValue(trimObject, propVal, null);
                        }
                    }
                    else {
                        // Only names that match no data member here, and never matched one earlier
                        // on this converter, are tried as user fields.
                        if (trimObject != null && !_propertyNotAfield.Contains(prop)) {
                            AddField(prop, tmo, trimObject, request);
                        }
                    }
                }
            }
            return trimObject;
        }


        /// <summary>
        /// Returns the value of the first custom property that claims propName for this object, or
        /// null when none does.
        /// </summary>
        private object getCustomProperty(TrimObject tmo, string propName, IMainObjectRequest request) {

            BaseCustomProperty customProperty;
            if (PropertyFactory.FindCustomProperty(tmo, propName, out customProperty)) {

                var value = customProperty.GetProperty(tmo, _database, request);

                // A child-collection property's collected names are merged into PropList. The
                // merge repeats once per type entry in its list, and because the target sets
                // ignore duplicates, the repeats add nothing.
                if (customProperty is BaseChildCollectionCustomProperty) {
                    foreach (var item in (customProperty as BaseChildCollectionCustomProperty).PropList.PropertiesAndFields) {
                        PropList.Merge((customProperty as BaseChildCollectionCustomProperty).PropList);
                    }
                }
                return value;
            }
            return null;
        }

        //Objects that deliver their property details
        private static Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, List<string>> rawObjectProperties = new Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, List<string>>();
        /// <summary>
        /// Default property names per object type, cached statically (and locked while used) from
        /// the service configuration on first use.
        /// </summary>
        private List<string> getRawObjectProperties(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType) {

            // Each type's list is built once, from the configuration of whichever converter asks
            // first, and that same list instance is returned to every later caller.
            lock (rawObjectProperties) {
                if (!rawObjectProperties.ContainsKey(trimType)) {
                    rawObjectProperties[trimType] = new List<string>(_serviceConfig.GetDefaultProperties(trimType));
                }
                return rawObjectProperties[trimType];
            }
        }
        /// <summary>
        /// Get the default details of this type
        /// </summary>
        internal object GetRawObjectValue(TrimObject propTmo, List<string> baseProperties) {

            List<string> properties = baseProperties != null ? baseProperties : getRawObjectProperties((IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)propTmo.TrimType);

            var request = new TrimMainObjectSearch() {
                TrimType = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)propTmo.TrimType,
                Properties = properties
            };
            return this.Convert(propTmo, request, new PropertyBuilder(propTmo, request), true);
        }


        /// <summary>
        /// Get the raw property value
        /// </summary>
        private object getRawPropValue(IXVEVO.GARROLOR.SDK.PropertyIds propId, TrimPropertySet tmo, List<string> properties) {

            object rawValue = null;
            try {
                rawValue = tmo.GetProperty(propId);
            }
            catch (IXVEVO.GARROLOR.SDK.TrimException e) {

                throw new IXVEVO.GARROLOR.SDK.TrimException(e.ErrorCode, String.Format("Error retrieving data for property {0}. {1}",
                    propId, e.Message), e.Level);
            }

            if (rawValue is string) {
                return new TrimStringProperty {
                    Value = rawValue as string
                };
            }
            else if (rawValue is TrimMainObject) {
                // SDK object values become nested service objects, built from the passed
                // descendant property list or the type defaults.
                return this.GetRawObjectValue(rawValue as TrimObject, properties);
            }
            else if (rawValue is IXVEVO.GARROLOR.SDK.TrimDateTime) {

                var tdt = (IXVEVO.GARROLOR.SDK.TrimDateTime)rawValue;

                var dateTimeProp = new IXVEVO.GARROLOR.ServiceModel.TrimDateTime() {
                    IsClear = tdt.IsClear,
                    IsTimeClear = tdt.IsTimeClear,

                };
                // A cleared date leaves DateTime unset; only a set date is converted to UTC.
                if (!tdt.IsClear) {
                    dateTimeProp.DateTime = trimDatabaseManager.ToUtc(tdt);
                }
                return dateTimeProp;
            }
            else if (rawValue is TrimCurrency) {
                var tc = (TrimCurrency)rawValue;
                return new TrimProperty<decimal> {
                    Value = (decimal)tc,
                };
            }
            else if (rawValue is TrimURI) {
                if (rawValue != null) {
                    return new TrimProperty<long> {
                        Value = ((TrimURI)rawValue).Value
                    };
                }
            }
            else {
                // Values of no special type go by their property definition: enum-format
                // properties first, then plain string, int, long or bool. Any other runtime type
                // throws, and a null value returns null.
                var propDef = new PropertyDef(propId, _database);

                if (propDef.Format == PropertyFormats.EnumValue) {
                    ITrimProperty prop = (ITrimProperty)CastEnum(rawValue, propDef.EnumType);
                    // A BaseObjectTypes value of zero gets an empty display string instead of a
                    // caption; every other enum value shows the caption of its enum item.
                    if (propDef.EnumType == AllEnumerations.BaseObjectTypes && (int)rawValue == 0) {
                        prop.StringValue = "";
                    }
                    else {
                        prop.StringValue = new EnumItem(propDef.EnumType, (int)rawValue, _database).Caption;
                    }
                    return prop;
                }
                else if (rawValue != null) {

                    var valType = rawValue.GetType();

                    if (valType == typeof(string)) {
                        return new TrimStringProperty {
                            Value = rawValue as string
                        };
                    }
                    else if (valType == typeof(int)) {
                        return new TrimProperty<int> {
                            Value = (int)rawValue
                        };
                    }
                    else if (valType == typeof(long)) {
                        return new TrimProperty<long> {
                            Value = (long)rawValue
                        };
                    }
                    else if (valType == typeof(bool)) {
                        return new TrimProperty<bool> {
                            Value = (bool)rawValue
                        };
                    }
                    else {
                        throw new Exception("Property not converted");
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps a numeric enum value in TrimProperty&lt;T&gt;, where T is the service-model enum
        /// with the same name as the SDK enumeration. For example, enumType BaseObjectTypes loads
        /// IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes from the service-model assembly. Value is a
        /// nullable of that enum, so Enum.ToObject is given its underlying enum type.
        /// </summary>
        public static object CastEnum(object enumVal, AllEnumerations enumType) {

            var genericType = typeof(TrimProperty<>);
            var modelType = typeof(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes).Assembly.GetType(string.Format("IXVEVO.GARROLOR.ServiceModel.{0}", enumType));
            var trimProp = Activator.CreateInstance(genericType.MakeGenericType(modelType));

            var valueProperty = trimProp.GetType().GetProperty("Value");

            var nullEnum = Enum.ToObject(Nullable.GetUnderlyingType(valueProperty.PropertyType), enumVal);
            valueProperty.SetValue(trimProp, nullEnum, null);
            return trimProp;
        }



    }
}
