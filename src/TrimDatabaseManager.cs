/*
 * Wraps one SDK database for service requests. It resolves main objects and references, turns
 * service-model values such as enums, object references, dates and simple properties into SDK
 * values, and finds user field definitions. It also lists search clauses, commands, menus and
 * object definitions, saves user options and builds record thumbnails. Field lookups use
 * per-instance caches plus static caches that every manager shares; static keys begin with the
 * database id, and each static dictionary is locked on itself while it is used. Dates are
 * converted through the database's time zone string, matched against system display names, with
 * the server's local zone as the fallback. Spawn opens a fresh manager from the saved profile, and
 * DisposeDatabase releases the wrapped database and sets the field to null.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service.CommandEnabler;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using IXVEVO.GARROLOR.Services.Common;
using ServiceStack;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using ServiceStack.Web;
using Enum = System.Enum;

namespace IXVEVO.GARROLOR.Service
{
    public partial class TrimDatabaseManager : ITrimDatabaseManager
    {
        /// <summary>
        /// for certain field that we can't find information from IXVEVO.GARROLOR.SDK.FieldDefinition.FindFieldBySearchClauseName
        /// e.g. we know that Update command only uses these fields even FindFieldBySearchClauseName(trimType,"Notes") returns null
        /// </summary>
        HashSet<string> _fieldNotHereMap = new HashSet<string>();
        /// <summary>
        /// any field we have tries to find def for
        /// </summary>
        Dictionary<string, IXVEVO.GARROLOR.SDK.FieldDefinition> _fields = new Dictionary<string, SDK.FieldDefinition>();
        /// <summary>
        /// Static, so one lock object is shared by every manager in the process rather than one per
        /// instance.
        /// </summary>
        static object _propertyBuilderLock = new object();
        /// <summary>
        /// Static map from a user option set id to an array of property ids; it starts null and is
        /// shared by all instances.
        /// </summary>
        static Dictionary<IXVEVO.GARROLOR.ServiceModel.UserOptionSetIds, PropertyIds[]> propertyBuilders;
        /// <summary>
        /// key : database id, "-", field name
        /// value list of Trim type as number are NOT applicable to
        /// </summary>
        static Dictionary<string, List<BaseObjectTypes>> _fieldsNotForTrimType = new Dictionary<string, List<BaseObjectTypes>>();

        /// <summary>
        /// key : database id, "-", field name
        /// value : index in FieldDefintion.
        /// <para> only used internally </para>
        /// </summary>
        static Dictionary<string, long> _fieldsWithUris = new Dictionary<string, long>();

        /// <summary>
        /// key : database id, "-", field name
        /// value : uris of the record types the field is NOT used for
        /// </summary>
        static Dictionary<string, List<long>> _fieldsNotUsedForRecordTypes= new Dictionary<string, List<long>>();

        /// <summary>
        /// trim database to work with
        /// </summary>
        Database _database;
        /// <summary>
        /// Read once in the constructor from ConfigManager; its FieldPrefix is stripped from
        /// incoming field names before they are searched by clause name.
        /// </summary>
        IConfig _defaults;
        /// <summary>
        /// profile used to obtain a new database when spawning a new manager
        /// </summary>
        DatabaseProfile _databaseProfile;

        #region constructor

        /// <summary>
        /// Keeps the database and copies its TrustedUser, ClientIPAddress and Id into a profile, so
        /// Spawn can later open another database for the same id and user without touching this
        /// one.
        /// </summary>
        public TrimDatabaseManager(Database database)
        {
            _database = database;
            _defaults = ConfigManager.GetConfig();
            _databaseProfile = new DatabaseProfile()
            {
                TrustedUser = _database.TrustedUser,
                ClientIPAddress = _database.ClientIPAddress,
                Id = _database.Id
            };
        }

        /// <summary>
        /// When the request asks for it, the database refreshes its cached copy of the object with
        /// this type and Uri first; the lookup or creation itself is left to the model object.
        /// </summary>
        public TrimMainObject FindOrCreateTrimObject(IXVEVO.GARROLOR.ServiceModel.TrimMainObject tmo)
        {
            // Compared with true, so a null value counts as false and skips the refresh.
            if (tmo.EnsureCachedItemIsCurrent == true)
            {
                _database.EnsureCachedItemIsCurrent((BaseObjectTypes)tmo.TrimType, (TrimURI)tmo.Uri);
            }
            return tmo.FindOrCreateTrimObject(_database);
        }
        #endregion

        #region Manage search methods
        /// <summary>
        /// Only RecentSearchMethods reads the recent list; every other option set id falls through
        /// to the favourites list.
        /// </summary>
        SearchClauseOrFieldDefList getClausesFromUserOptions(IXVEVO.GARROLOR.ServiceModel.UserOptionSetIds optionsSet, BaseObjectTypes trimType)
        {
            if (optionsSet == IXVEVO.GARROLOR.ServiceModel.UserOptionSetIds.RecentSearchMethods)
            {
                RecentSearchMethodsUserOptions methods = new RecentSearchMethodsUserOptions(_database);
                return methods.GetMethods(trimType);
            }
            else
            {
                FavoriteSearchMethodsUserOptions methods = new FavoriteSearchMethodsUserOptions(_database);
                return methods.GetMethods(trimType);
            }
        }

        /// <summary>
        /// It's expensive to call multiple times, especially to get field clauses
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        public IXVEVO.GARROLOR.ServiceModel.SearchClauseOrFieldDef[] GetSearchAndfieldClauses(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            // The service-model enum is cast to the SDK enum by numeric value, so both enums must
            // use the same numbers for each object type.
            BaseObjectTypes sdkTrimType = (BaseObjectTypes)trimType;
            // Recent and favourite lists are read once, before the loop, and every clause below is
            // then marked by name against these two lists.
            SearchClauseOrFieldDefList recentClauses = new RecentSearchMethodsUserOptions(_database).GetMethods(sdkTrimType);
            SearchClauseOrFieldDefList favoriteClauses = new FavoriteSearchMethodsUserOptions(_database).GetMethods(sdkTrimType);
            // Each SDK entry is copied property by property into the model type and then completed
            // by one of the two branches below.
            return SearchClauseOrFieldDef.GetAllSearchClausesOrFields(_database, sdkTrimType).Select(sc =>
            {
                IXVEVO.GARROLOR.ServiceModel.SearchClauseOrFieldDef cd = sc.ConvertTo<IXVEVO.GARROLOR.ServiceModel.SearchClauseOrFieldDef>();
                // A field entry gets its model form and its Uri. A clause entry gets CanSort, the
                // object type parameter, the tooltip and the blocked flag, because the SDK exposes
                // these as methods taking the object type, which a property copy cannot call.
                if (cd.Field != null)
                {
                    cd.Field = sc.Field.ToModel();
                    cd.FieldUri = sc.Field.Uri;
                }
                else
                {
                    cd.ClauseDef.CanSort = sc.ClauseDef.CanSort(sdkTrimType);
                    cd.ClauseDef.ObjectTypeParameter = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)sc.ClauseDef.GetObjectTypeParameter(sdkTrimType);
                    cd.ClauseDef.ToolTip = sc.ClauseDef.GetTooltip(sdkTrimType);
                    cd.ClauseDef.IsBlocked = sc.ClauseDef.IsBlocked(sdkTrimType);
                }

                // Matching is by ClauseName only, so if a favourite list holds a clause named
                // "Title", every entry with that name is marked as a favourite, whether it is a
                // field or a clause.
                cd.IsFavorite = favoriteClauses.Where(scf => scf.ClauseName == cd.ClauseName).Count() > 0;
                cd.IsRecent = recentClauses.Where(scf => scf.ClauseName == cd.ClauseName).Count() > 0;

                return cd;
            }).ToArray();
        }

        /// <summary>
        /// It's slgihtly expensive to call multiple times
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        public IXVEVO.GARROLOR.ServiceModel.SearchClauseDef[] GetSearchClauses(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType, bool withTooltip = true)
        {
            BaseObjectTypes sdkTrimType = (BaseObjectTypes)trimType;
            // Each clause id is turned into an SDK definition, copied into the model and filled
            // with the per-type values. With withTooltip false, only the sort and parameter
            // tooltips are skipped; ToolTip is always set.
            return SearchClauseDef.GetAllSearchClauseIds(sdkTrimType, _database).Select(sc =>
            {
                IXVEVO.GARROLOR.SDK.SearchClauseDef cd = new IXVEVO.GARROLOR.SDK.SearchClauseDef(sc, _database);

                IXVEVO.GARROLOR.ServiceModel.SearchClauseDef cclause = cd.ConvertTo<IXVEVO.GARROLOR.ServiceModel.SearchClauseDef>();
                cclause.CanSort = cd.CanSort(sdkTrimType);
                cclause.ObjectTypeParameter = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)cd.GetObjectTypeParameter(sdkTrimType);
                cclause.ToolTip = cd.GetTooltip(sdkTrimType);
                cclause.IsBlocked = cd.IsBlocked(sdkTrimType);
                // The enum type of a parameter is only asked for when the parameter format is Set.
                if (cd.ParameterFormat == SDK.PropertyFormats.Set)
                {
                    cclause.EnumTypeParameter = cd.GetEnumTypeParameter();
                }
                if (withTooltip)
                {
                    // A sort tooltip is only requested for a clause that can sort, so SortToolTip
                    // stays at its default otherwise.
                    if (cclause.CanSort)
                    {
                        cclause.SortToolTip = cd.GetSortTooltip(sdkTrimType);
                    }
                    cclause.ParametersTooltip = cd.GetParametersTooltip(sdkTrimType);
                }

                return cclause;
            }).ToArray();
        }
        #endregion
        /// <summary>
        /// this method finds the Field definition by its search clause name,
        /// the configured field prefix is removed from the name first.
        /// </summary>
        /// <param name="trimType"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldDefinition"></param>
        /// <returns></returns>
        public bool FindFieldDefinitionbyServiceName(IXVEVO.GARROLOR.SDK.BaseObjectTypes trimType, string fieldName, out IXVEVO.GARROLOR.SDK.FieldDefinition fieldDefinition)
        {
            // The prefix is removed once, and only at the start of the name; with a prefix of
            // "x_", the name "x_Notes" is searched as "Notes". This overload reads and writes none
            // of the caches.
            if (fieldName.StartsWith(_defaults.FieldPrefix))
            {
                //remove prefix
                fieldName = fieldName.Substring(_defaults.FieldPrefix.Length);
            }
            fieldDefinition = null;
            fieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition.FindFieldBySearchClauseName(_database, trimType, fieldName);

            return fieldDefinition != null;
        }

        /// <summary>
        /// Returns the wrapped database, which is null once DisposeDatabase has run.
        /// </summary>
        public Database Database
        {
            get
            {
                return _database;
            }
        }

        /// <summary>
        /// this method finds the Field definition by name or by uri, using caches of
        /// fields that were found or not found before.
        /// </summary>
        /// <param name="tmo"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldDefinition"></param>
        /// <param name="foundUsingUri"></param>
        /// <returns></returns>
        public bool FindFieldDefinitionbyServiceName(IXVEVO.GARROLOR.SDK.TrimObject tmo, string fieldName, out IXVEVO.GARROLOR.SDK.FieldDefinition fieldDefinition, out bool foundUsingUri)
        {
            // Checks run cheapest first: the record type cache, the object type cache, a numeric
            // Uri, this instance's not-here set, and then the found caches. Only when all of these
            // miss is the SDK searched by name. Every early return leaves fieldDefinition null,
            // except the numeric path.
            ServiceStack.Logging.ILog log = ServiceStack.Logging.LogManager.GetLogger(typeof(TrimDatabaseManager));
            // Set to true only on the numeric path, where the name was used directly as a field
            // definition Uri.
            foundUsingUri = false;
            // The static caches are shared by all managers, so their keys begin with the database's id.
            string dbKey = _database.Id + "-";
            //use the cache we have
            lock (_fieldsNotUsedForRecordTypes) if (tmo is Record && _fieldsNotUsedForRecordTypes.ContainsKey(dbKey + fieldName) )
            {
                // The list holds record type Uris for which the field was found but IsUsedFor
                // failed. If "Colour" failed for a record of record type 5, a later record of type
                // 5 returns false at once, while a record of type 7 goes on to the next checks.
                long uriOfTrimType = ((Record)tmo).RecordType.Uri;
                if (_fieldsNotUsedForRecordTypes[dbKey + fieldName].Contains(uriOfTrimType))
                {
                    fieldDefinition = null;
                    return false;
                }
            }

            // A field that FindFieldBySearchClauseName could not resolve for this object type is
            // never looked up again for that type. These static caches are shared by all managers
            // and each is locked while it is read or written.
            lock (_fieldsNotForTrimType) if (_fieldsNotForTrimType.ContainsKey(dbKey + fieldName) && _fieldsNotForTrimType[dbKey + fieldName].Contains(tmo.TrimType))
            {
                fieldDefinition = null;
                return false;
            }

            // Receives the parsed number when the field name is all digits.
            long u = 0;

            // long.TryParse also accepts a leading sign or surrounding spaces, so "-4" takes this
            // path too. The definition is built straight from the number and returned as found,
            // without an IsUsedFor check and without touching any cache.
            if (long.TryParse(fieldName, out u))
            {
                //fieldName is the fieldDef.Uri
                fieldDefinition = new FieldDefinition(_database, u);
                foundUsingUri = true;
                // Logged at debug level so the numeric path can be told apart from the name
                // searches in the logs.
                log.DebugFormat("TryParse FindFieldDefinitionbyServiceName: {0}", fieldName);
                return true;
            }

            // The not-here key is built from the name as passed, before the prefix is stripped.
            string key;
            if (tmo.TrimType == BaseObjectTypes.Record)
            {
                // For records the key uses the object's own Uri, such as "42-Notes", so a miss is
                // remembered only for that one record.
                key = tmo.Uri.ToString() + "-" + fieldName;
            }
            else
            {
                // For other types the key uses the enum name of the type, so one miss covers every
                // object of that type for this instance.
                key = tmo.TrimType.ToString() + "-" + fieldName;
            }

            // This set belongs to the instance and its keys carry no database id, because one
            // manager wraps one database.
            if(_fieldNotHereMap.Contains(key))
            {
                fieldDefinition = null;
                log.DebugFormat("_fieldNotHereMap FindFieldDefinitionbyServiceName: {0}", fieldName);
                return false;
            }

            // The prefix is only removed after the numeric and not-here checks, so those two
            // checks see the name as the caller sent it.
            if (fieldName.StartsWith(_defaults.FieldPrefix))
            {
                //remove prefix
                fieldName = fieldName.Substring(_defaults.FieldPrefix.Length);
            }
            // Cleared again so the paths below start from null and return null whenever nothing is
            // found.
            fieldDefinition = null;

            // _fields is per manager, but _fieldsWithUris is static. That lets a new manager
            // rebuild the definition from a Uri another manager found on the same database, without
            // searching by name again.
            if (!_fields.ContainsKey(fieldName))
            {
                // Only reached when this instance has no entry for the name yet; a name already in
                // _fields skips the whole search block.
                lock (_fieldsWithUris) if (_fieldsWithUris.ContainsKey(dbKey + fieldName))
                {
                    _fields[fieldName] = new FieldDefinition(_database, _fieldsWithUris[dbKey + fieldName]);
                }
                else
                {
                    //not in _fields, try to find it
                    FieldDefinition fd = FieldDefinition.FindFieldBySearchClauseName(_database, tmo.TrimType, fieldName);

                    // On success the Uri goes into the static cache for other managers, and the
                    // definition goes into this instance's cache.
                    if (fd != null)
                    {
                        // Still inside the lock on _fieldsWithUris, which covers both this branch
                        // and the search above.
                        _fieldsWithUris[dbKey + fieldName] = fd.Uri;
                        _fields[fieldName] = fd;
                    }
                    else lock (_fieldsNotForTrimType)
                    {
                        //give up from here.
                        if (!_fieldsNotForTrimType.ContainsKey(dbKey + fieldName))
                        {
                            // The list is created on first failure for this database and name, and
                            // then collects each object type the search failed for.
                            _fieldsNotForTrimType[dbKey + fieldName] = new List<BaseObjectTypes>();
                        }

                        // After this, the object type check near the top returns false for this
                        // type without searching again.
                        _fieldsNotForTrimType[dbKey + fieldName].Add(tmo.TrimType);
                    }
                }
            }

            // When the name search failed, nothing was added to _fields, so the indexer throws
            // KeyNotFoundException. The empty catch absorbs it, and the method goes on to mark the
            // key as not here.
            try
            {
                // Reads the definition found now or by an earlier call on this instance.
                fieldDefinition = _fields[fieldName];

                //check if the fieldDef and tmo have at least one object definition in common
                if (fieldDefinition != null)
                {
                    // True only when the definition and this object share an object definition;
                    // this is the only path that returns true after a name search.
                    if (fieldDefinition.IsUsedFor(tmo))
                    {
                        return true;
                    }

                    // Only records add their record type to the static cache. Other types are
                    // remembered only through this instance's not-here set below.
                    if (tmo is Record) lock (_fieldsNotUsedForRecordTypes)
                    {
                        if (!_fieldsNotUsedForRecordTypes.ContainsKey(dbKey + fieldName))
                        {
                            _fieldsNotUsedForRecordTypes[dbKey + fieldName] = new List<long>();
                        }

                        // Example: a record of record type 5 for which IsUsedFor fails adds 5 to
                        // the list for the key "db-id-Colour".
                        _fieldsNotUsedForRecordTypes[dbKey + fieldName].Add(((Record)tmo).RecordType.Uri);
                    }
                }
            }
            catch
            {
            }
            // Reached on every path that finds no usable definition, including a field that was
            // found but does not apply to this object.
            log.DebugFormat("end FindFieldDefinitionbyServiceName: {0}", fieldName);

            // Later calls on this instance with the same record, or with the same non-record type,
            // return false at the not-here check.
            _fieldNotHereMap.Add(key);
            return false;
        }

        /// <summary>
        /// Returns true when it has converted source. It returns false for null or for a type it
        /// does not know, leaving converted as a boxed false. The enum check comes first, then
        /// object references, main objects, dates and simple properties.
        /// </summary>
        public bool ToSDKFormat(object source, out object converted)
        {
            converted = false;
            if (source != null)
            {
                if (source.GetType().IsEnum)
                {
                    // Unboxing straight to int only works for enums whose underlying type is int;
                    // any other underlying type throws InvalidCastException here.
                    converted = (int)source;
                    return true;
                }
                // Determine whether the type implements IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef - child classes are valid
                else if (source is IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef ||
                    source.GetType().IsSubclassOf(typeof(IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef)))
                {
                    IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef tmo = source as IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef;
                    try
                    {
                        // When the lookup throws, a reference that IsNull reports as empty becomes
                        // a null value with true returned, meaning the field is to be cleared. Any
                        // other reference lets the exception out.
                        converted = tmo.FindTrimObject(_database);
                    }
                    catch
                    {
                        converted = null;
                        if (!tmo.IsNull()) throw;
                    }
                    return true;
                }
                // Determine whether the type implements IXVEVO.GARROLOR.ServiceModel.TrimMainObject - child classes are valid
                else if (source is IXVEVO.GARROLOR.ServiceModel.TrimMainObject ||
                    source.GetType().IsSubclassOf(typeof(IXVEVO.GARROLOR.ServiceModel.TrimMainObject)))
                {
                    // A full main object is reduced to a reference made from its Uri, its type and
                    // its NameString as FindBy, and is then resolved like a reference.
                    IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef tmo = new IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef
                    {
                        Uri = (source as IXVEVO.GARROLOR.ServiceModel.TrimMainObject).Uri,
                        TrimType = (source as IXVEVO.GARROLOR.ServiceModel.TrimMainObject).TrimType,
                        FindBy = (source as IXVEVO.GARROLOR.ServiceModel.TrimMainObject).NameString
                    };
                    try
                    {
                        converted = tmo.FindTrimObject(_database);
                    }
                    catch
                    {
                        converted = null;
                        if (!tmo.IsNull()) throw;
                    }
                    return true;
                }
                else if (source is IXVEVO.GARROLOR.ServiceModel.TrimDateTime)
                {
                    IXVEVO.GARROLOR.ServiceModel.TrimDateTime tdt = source as IXVEVO.GARROLOR.ServiceModel.TrimDateTime;
                    // Three cases: a cleared date becomes an empty SDK date; a non-empty string is
                    // parsed by ToTrimDateTime; otherwise the DateTime value is used, which must
                    // then be set.
                    if(tdt.IsClear)//create an empty trim date time
                    {
                        converted = new SDK.TrimDateTime();
                    }
                    else if(!String.IsNullOrEmpty(tdt.StringValue))//user sets string
                    {
                        converted = ToTrimDateTime(tdt.StringValue);
                    }
                    else
                    {
                        // ToLocalTime returns a value of Unspecified kind unchanged, so only Utc
                        // and Local values are shifted into the database's zone here.
                        System.DateTime localTime = this.ToLocalTime(tdt.DateTime.Value);//assume user set a utc time so we convert to local server time.

                        // The date is taken after the zone shift, so a UTC time near midnight can
                        // fall on the next or previous day in the database zone.
                        if(tdt.IsTimeClear)
                        {
                            converted = new SDK.TrimDateTime(localTime.Year, localTime.Month, localTime.Day);
                        }
                        else
                        {
                            converted = new IXVEVO.GARROLOR.SDK.TrimDateTime(localTime);
                        }
                    }

                    return true;
                }
                else if (source is IXVEVO.GARROLOR.ServiceModel.ISimpleObjectProperty)
                {
                    // Simple properties supply their own SDK value through AsObject.
                    converted = (source as IXVEVO.GARROLOR.ServiceModel.ISimpleObjectProperty).AsObject();
                    return true;
                }
            }
            // Leaves converted as false; callers such as GetPropertyValue then use the original
            // value.
            return false;
        }

        /// <summary>
        /// The cache is filled lazily and set only once full; a duplicate display name (Mono gives
        /// abbreviations) keeps the last zone. It is keyed by DisplayName because the database
        /// time zone string is matched against display names.
        /// </summary>
        static Dictionary<string, System.TimeZoneInfo> timeZonesByName; //cache, this is a very expensive operation
        /// <summary>
        /// Returns the zone whose display name equals the database's time zone string; a blank or
        /// unknown string falls back to the server's local zone. The string is read from the
        /// database on every call, while the name map is built only once.
        /// </summary>
        private System.TimeZoneInfo getTimeZoneInfo()
        {
            if (timeZonesByName == null)
            {
                // Filled in a local dictionary so the static field only ever points to a complete
                // map.
                var zones = new Dictionary<string, System.TimeZoneInfo>();
                foreach (System.TimeZoneInfo tz in System.TimeZoneInfo.GetSystemTimeZones())
                {
                    zones[tz.DisplayName] = tz;
                } 
                timeZonesByName = zones;
            }

            string timeZoneName = _database.GetTimezoneString();

            // ContainsKey keeps an unmatched name from throwing; it falls through to the local
            // zone.
            if (!String.IsNullOrWhiteSpace(timeZoneName) && timeZonesByName.ContainsKey(timeZoneName))
            {
                return timeZonesByName[timeZoneName];
            }
            else
            {
                return System.TimeZoneInfo.Local;
            }
        }

        /// <summary>
        /// The value is first moved into the database's zone by ToLocalTime and then wrapped in an
        /// SDK date.
        /// </summary>
        public TrimDateTime ToTrimDateTime(System.DateTime dateTime)
        {
            return new TrimDateTime(this.ToLocalTime(dateTime));
        }

        public TrimDateTime ToTrimDateTime(string dateTime)
        {
            // The SDK parses the string first; a Year of -1 sends the string to DateTime.Parse
            // instead, which throws FormatException on text it cannot read.
            IXVEVO.GARROLOR.SDK.TrimDateTime tdtSDK = new TrimDateTime(dateTime);

            if(tdtSDK.Year==-1)
            {
                // DateTime.Parse returns Unspecified kind for text without an offset, which
                // ToLocalTime leaves as typed. Text with an offset or Z comes back as Local kind
                // and is shifted into the database zone.
                return ToTrimDateTime(System.DateTime.Parse(dateTime));
            }
            else
            {
                // The SDK result is marked Local, so ToLocalTime converts it from the server's
                // local zone to the database zone.
                return ToTrimDateTime(System.DateTime.SpecifyKind(tdtSDK.ToDateTime(), System.DateTimeKind.Local)); //local time user have typed in
            }
        }

        /// <summary>
        /// A value with no time part keeps its calendar day: it is only relabelled as Utc and not
        /// shifted. A value with a time is read as database-zone time and converted to UTC.
        /// </summary>
        public DateTime ToUtc(TrimDateTime dateTime)
        {
            DateTime dateTimeUtc;
            if (dateTime.IsTimeClear)
            {
                dateTimeUtc = DateTime.SpecifyKind( dateTime.ToDateTime(),DateTimeKind.Utc); //just encode string
            }
            else
            {
                dateTimeUtc = System.TimeZoneInfo.ConvertTimeToUtc(dateTime.ToDateTime(), getTimeZoneInfo());//local time->utc
            }
            return dateTimeUtc;
        }

        /// <summary>
        ///  convert a time to TRIM server's local time according to the database time zone.
        ///  
        ///  TRIM-stored time is server's local time using Trim Data Type IXVEVO.GARROLOR.SDK.TrimDateTime
        ///  A time of unspecified kind is returned as it is.
        /// </summary>
        public System.DateTime ToLocalTime(System.DateTime dateTime)
        {

            // Unspecified values are taken to be database time already and pass through untouched.
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                return dateTime;
            }

            // Utc and Local values are converted into the zone found by getTimeZoneInfo.
            return System.TimeZoneInfo.ConvertTime(dateTime, getTimeZoneInfo());
        }

        /// <summary>
        /// Each call returns a new converter bound to the wrapped database; nothing is cached.
        /// </summary>
        public PropertyConverter MakePropertyConverter()
        {
            return new PropertyConverter(_database);
        }

        /// <summary>
        /// Each call returns a new property definition for this database;
        /// TryMakeWriteablePropertyDef relies on it to check IsReadOnly.
        /// </summary>
        public PropertyDef MakePropertyDef(IXVEVO.GARROLOR.SDK.PropertyIds propId)
        {
            return new PropertyDef(propId, _database);
        }

        /// <summary>
        /// Message text comes from the SDK for this database.
        /// </summary>
        public string GetMessage(MessageIds messageId)
        {
            return IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(_database, messageId);
        }
        #region Search

        /// <summary>
        /// An iterator: nothing runs until the caller enumerates the result, so the database must
        /// still be open at that time. A fromSearch above zero starts from that saved search;
        /// otherwise the search covers the request's object type.
        /// </summary>
        public IEnumerable FindTrimObjects(IXVEVO.GARROLOR.ServiceModel.TrimMainObject request)
        {
            TrimMainObjectSearch search = new TrimMainObjectSearch(_database, (BaseObjectTypes)request.TrimType);

            if (request.Q.fromSearch > 0)
            {
                search = new TrimMainObjectSearch(new SavedSearch(_database, request.Q.fromSearch));
            }
            else
            {
                search = new TrimMainObjectSearch(_database, (BaseObjectTypes)request.TrimType);
            }

            // Only a non-empty query string replaces the base search's own string.
            if (!String.IsNullOrEmpty(request.Q.q))
            {
                search.SetSearchString(request.Q.q);
            }

            // Only a non-empty filter is applied; with neither query nor filter, the saved or
            // default search runs as it is.
            if (!String.IsNullOrEmpty(request.Q.filter))
            {
                search.SetFilterString(request.Q.filter);
            }

            // Objects are yielded one by one as the SDK search returns them.
            foreach (TrimMainObject tmo in search)
            {
                yield return tmo;
            }
        }

        /// <summary>
        /// Whilst you can get the requestor from the SDK Response object, it was better and more consistent to wrap this deeper exception.
        /// This method will get the earliest request associated with the record and return the requestor
        /// If the requests object is null (IE: Requests is default (blank) returns null), otherwise continue digging and fetching the full Response object within TRIM
        /// IF no Response object exists (meaning no requestor attached) then return null;
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public Location EarliestRequestor(SDK.Record record)
        {
            // Only records whose Requests text is non-empty are searched. The search finds
            // requests on this record that have a response, sorts them by response date in
            // descending order and keeps one row, so the request with the latest response date
            // supplies the requestor.
            if (!String.IsNullOrEmpty(record.Requests))
            {
                TrimMainObjectSearch search = new TrimMainObjectSearch(record.Database, BaseObjectTypes.Request);
                // Ties the request search to this record as its head record.
                TrimSearchClause clause = new TrimSearchClause(record.Database, BaseObjectTypes.Request, SearchClauseIds.ToHEadRecord);
                clause.SetCriteriaFromObject(record);
                search.AddSearchClause(clause);
                TrimSearchClause clause2 = new TrimSearchClause(record.Database, BaseObjectTypes.Request, SearchClauseIds.RequestHasResponse);    // Has Response = 'Y' - this answers the query as provides the document has been responded to
                search.AddSearchClause(clause2);
                // Descending sort combined with a one-row limit selects the newest response date.
                search.AddSortItemDescending(SearchClauseIds.ToResponseDate);
                search.LimitOnRowsReturned = 1;

                // Returns on the first row; when no row comes back, the loop ends and the method
                // returns null.
                foreach (object obj in search)
                {
                    return ((SDK.Request)obj).Requestor;
                }
            }

            return null;
        }
        #endregion
        #region menu
        /// <summary>
        /// Only the command id is carried into the SDK; every other value on the model command is
        /// ignored.
        /// </summary>
        CommandDef makeCommandDef(IXVEVO.GARROLOR.ServiceModel.CommandDef cdef, IXVEVO.GARROLOR.SDK.Database database)
        {
            return new CommandDef(cdef.CommandId, database);
        }


        /// <summary>
        /// Property copy first, then the menu text, tooltip and status bar message, which the SDK
        /// gives per object type and a plain copy cannot fill.
        /// </summary>
        IXVEVO.GARROLOR.ServiceModel.CommandDef makeCommandDef(CommandDef cdef, BaseObjectTypes trimType)
        {
            IXVEVO.GARROLOR.ServiceModel.CommandDef sdef = cdef.ConvertTo<IXVEVO.GARROLOR.ServiceModel.CommandDef>();
            sdef.MenuEntryString = cdef.GetMenuEntryString(trimType);
            sdef.Tooltip = cdef.GetTooltip(trimType);
            sdef.StatusBarMessage = cdef.GetStatusBarMessage(trimType);
            sdef.MenuItemType = (IXVEVO.GARROLOR.ServiceModel.MenuItemTypes)cdef.MenuItemType;
            return sdef;
        }

        /// <summary>
        /// Every command is converted first and then filtered; a null or empty filter keeps all of
        /// them, otherwise only commands whose id is in the filter remain.
        /// </summary>
        public IList<IXVEVO.GARROLOR.ServiceModel.CommandDef> GetCommandDefs(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType, params IXVEVO.GARROLOR.ServiceModel.CommandIds[] filter)
        {
            return CommandDef.GetAllCommands((BaseObjectTypes)trimType, _database).Select(cdef =>
           {
               return makeCommandDef(cdef, (BaseObjectTypes)trimType);
           }).Where(cdef =>
           {
               return filter == null || filter.Length == 0 || filter.Any(cd => cd == cdef.CommandId);
           }).ToList();
        }

        /// <summary>
        /// Turns a model menu item into an SDK one. A plain popup is rebuilt from its PopupId
        /// alone, so its model Items are not used. A custom popup is rebuilt item by item through
        /// this same method, so nesting can go to any depth. An unknown item type throws
        /// ApplicationException.
        /// </summary>
        MenuItem getMenuItem(IXVEVO.GARROLOR.ServiceModel.MenuItem menuItem, IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            switch (menuItem.MenuItemType)
            {
                case IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.CommandDef:
                    return makeCommandDef(menuItem as IXVEVO.GARROLOR.ServiceModel.CommandDef, _database);
                case IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.MenuPopup:
                    return new MenuPopup(_database, (menuItem as IXVEVO.GARROLOR.ServiceModel.MenuPopup).PopupId);

                case IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.CustomMenuPopup:
                    MenuPopup cp = MenuPopup.CreateCustomPopupMenu(_database,
                        (BaseObjectTypes)trimType,
                        (menuItem as IXVEVO.GARROLOR.ServiceModel.MenuPopup).CustomPopupId,
                        (menuItem as IXVEVO.GARROLOR.ServiceModel.MenuPopup).MenuText);
                    foreach (var subMenuItem in (menuItem as IXVEVO.GARROLOR.ServiceModel.MenuPopup).Items)
                    {
                        cp.AddItem(getMenuItem(subMenuItem, trimType));
                    }
                    return cp;
                case IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.MenuSeparator:
                    return new MenuSeparator();
                default:
                    throw new ApplicationException("MenuItem unable to be created.");
            }
        }

        /// <summary>
        /// Turns an SDK menu item into a model one, recursing through getMenuFromPopup. Both popup
        /// kinds come out with MenuItemType MenuPopup, plus their text, their id and the converted
        /// child items.
        /// </summary>
        IXVEVO.GARROLOR.ServiceModel.MenuItem getMenuItem(MenuItem menuItem, IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            switch (menuItem.MenuItemType)
            {
                case MenuItem.MenuItemTypes.CommandDef:
                    return makeCommandDef(menuItem as CommandDef, (BaseObjectTypes)trimType);
                case MenuItem.MenuItemTypes.MenuPopup:
                case MenuItem.MenuItemTypes.CustomMenuPopup:
                    IXVEVO.GARROLOR.ServiceModel.MenuItem[] menuItems = getMenuFromPopup(menuItem as MenuPopup, trimType).ToArray();

                    IXVEVO.GARROLOR.ServiceModel.MenuPopup menu = new IXVEVO.GARROLOR.ServiceModel.MenuPopup()
                    {
                        MenuItemType = IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.MenuPopup,
                        MenuText = (menuItem as MenuPopup).MenuText,
                        ItemCount = menuItems.Length,
                        Items = menuItems,
                        PopupId = (menuItem as MenuPopup).PopupId

                    };

                    return menu;
                case MenuItem.MenuItemTypes.MenuSeparator:
                    return new IXVEVO.GARROLOR.ServiceModel.MenuSeparator() { MenuItemType = IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.MenuSeparator };
                default:
                    throw new ApplicationException("MenuItem unable to be created.");
            }
        }

        /// <summary>
        /// Reads items by index from 0 to ItemCount minus one and keeps the popup's order.
        /// </summary>
        IList<IXVEVO.GARROLOR.ServiceModel.MenuItem> getMenuFromPopup(MenuPopup menu, IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            List<IXVEVO.GARROLOR.ServiceModel.MenuItem> res = new List<IXVEVO.GARROLOR.ServiceModel.MenuItem>();
            for (int i = 0; i < menu.ItemCount; i++)
            {
                MenuItem menuItem = menu.getItem(i);
                res.Add(getMenuItem(menuItem, trimType));
            }

            return res;
        }

        /// <summary>
        /// Full menu for the object type as the SDK builds it, with no command enabler.
        /// </summary>
        public IList<IXVEVO.GARROLOR.ServiceModel.MenuItem> GetObjectMenu(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            MenuPopup menu = MenuPopup.GetMenuForTrimObject(_database, (BaseObjectTypes)trimType);
            return getMenuFromPopup(menu, trimType);
        }

        /// <summary>
        /// Same as GetObjectMenu, but the SDK builds the menu with the web client's command enabler
        /// for the type.
        /// </summary>
        public IList<IXVEVO.GARROLOR.ServiceModel.MenuItem> GetObjectMenuForWebClient(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType)
        {
            MenuPopupCommandEnabler commandEnabler = WebClientCommandEnabler.GetCommandEnabler(trimType);
            MenuPopup menu = MenuPopup.GetMenuForTrimObject(_database, (BaseObjectTypes)trimType, commandEnabler);
            return getMenuFromPopup(menu, trimType);
        }

        /// <summary>
        /// Sets the selected menu items for a given trim object (webclient only)
        /// <param name="trimObject"> The object to set the menu items for</param>
        /// <param name="menuPopup"> A list of menu items to show</param>
        /// </summary>
        public void SetObjectWebMenu(TrimObject trimObject, IXVEVO.GARROLOR.ServiceModel.MenuPopup menuPopup)
        {
            // Builds a custom popup for the object's type, fills it from the model items and
            // stores it as the web client's selected items for this object.
            MenuPopup customMenu = MenuPopup.CreateCustomPopupMenu(_database, trimObject.TrimType, "test", "");
            foreach (IXVEVO.GARROLOR.ServiceModel.MenuItem menuItem in menuPopup.Items)
            {
                MenuItem sdkMenuItem = getMenuItem(menuItem, (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)trimObject.TrimType);
                customMenu.AddItem(sdkMenuItem);
            }
            new WebClientCommandBarUserOptions(_database).SetSelectedItems(customMenu, trimObject);
        }

        /// <summary>
        /// Gets the selected menu items for a given trim object (webclient only)
        /// </summary>
        public IXVEVO.GARROLOR.ServiceModel.MenuPopup GetObjectWebMenu(TrimObject trimObject)
        {
            // Reads the stored selection back and converts it. The returned popup has no MenuText
            // or PopupId, only its type, its items and their count.
            MenuPopup selectedMenu = new WebClientCommandBarUserOptions(_database).GetSelectedItems(trimObject);
            IXVEVO.GARROLOR.ServiceModel.MenuItem[] menuItems = getMenuFromPopup(selectedMenu, (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)trimObject.TrimType).ToArray();

            IXVEVO.GARROLOR.ServiceModel.MenuPopup menu = new IXVEVO.GARROLOR.ServiceModel.MenuPopup()
            {
                MenuItemType = IXVEVO.GARROLOR.ServiceModel.MenuItemTypes.MenuPopup,
                ItemCount = menuItems.Length,
                Items = menuItems
            };

            return menu;
        }

        #endregion
        /// <summary>
        /// Uses the request's attached object when it is an SDK main object. Otherwise a reference
        /// is built from the request's type and the Id text parsed by ParseTrimId, and the object
        /// is looked up in the database.
        /// </summary>
        public TrimMainObject GetTrimMainObject(IXVEVO.GARROLOR.ServiceModel.IMainObjectActionRequest request)
        {
            IXVEVO.GARROLOR.SDK.TrimMainObject tmo = request.getMainObject() as IXVEVO.GARROLOR.SDK.TrimMainObject;
            if (tmo == null)
            {
                IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef tmr = new IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef() { TrimType = request.TrimType };
                tmr.ParseTrimId(request.Id);
                tmo = tmr.FindTrimObject(_database);
            }
            return tmo;
        }

        #region User Options

        /// <summary>
        /// For each object type key, it builds a clause list in the model's order. Each entry is
        /// read by FieldUri above zero, then by a ClauseId other than None, then by ClauseName as a
        /// clause id, and last by ClauseName as a field's search clause name. Entries that match
        /// nothing are dropped without an error.
        /// </summary>
        void setClauses(IXVEVO.GARROLOR.ServiceModel.ClausesDictionary fromClauses, Func<SDK.BaseObjectTypes, SearchClauseOrFieldDefList, SDK.TrimUserOptionSet> action)
        {
            foreach (var optionsKeyValue in fromClauses)
            {
                SearchClauseOrFieldDefList searchClauses = new SearchClauseOrFieldDefList();
                foreach (var modelClause in optionsKeyValue.Value)
                {
                    IXVEVO.GARROLOR.SDK.SearchClauseOrFieldDef cd = null;

                    if (modelClause.FieldUri > 0)
                    {
                        cd = new IXVEVO.GARROLOR.SDK.SearchClauseOrFieldDef(new FieldDefinition(_database, modelClause.FieldUri));
                    }
                    else
                    {

                        if (modelClause.ClauseId != null && modelClause.ClauseId != SearchClauseIds.None.ToString())
                        {
                            // Enum.Parse throws ArgumentException when ClauseId is not the name or
                            // number of a search clause id.
                            cd = new IXVEVO.GARROLOR.SDK.SearchClauseOrFieldDef((SearchClauseIds)Enum.Parse(typeof(SearchClauseIds), modelClause.ClauseId), _database);
                        }
                        else if (!String.IsNullOrWhiteSpace(modelClause.ClauseName))
                        {
                            SearchClauseIds ids = IXVEVO.GARROLOR.SDK.SearchClauseDef.FindSearchClauseIdFromString(modelClause.ClauseName, (BaseObjectTypes)optionsKeyValue.Key, _database);
                            if (ids != SearchClauseIds.None)
                            {
                                cd = new IXVEVO.GARROLOR.SDK.SearchClauseOrFieldDef(ids, _database);
                            }
                            else
                            {
                                IXVEVO.GARROLOR.SDK.FieldDefinition field = IXVEVO.GARROLOR.SDK.FieldDefinition.FindFieldBySearchClauseName(_database, (BaseObjectTypes)optionsKeyValue.Key, modelClause.ClauseName);
                                if (field != null)
                                {
                                    cd = new IXVEVO.GARROLOR.SDK.SearchClauseOrFieldDef(field);
                                }
                            }
                        }
                    }

                    if (cd != null)
                    {
                        searchClauses.Add(cd);
                    }
                }

                // The callback builds the option set for one object type, and it is saved at once,
                // so each type is saved separately.
                action((SDK.BaseObjectTypes)optionsKeyValue.Key, searchClauses).Save();
            }
        }

        /// <summary>
        /// Dictionaries left null are skipped; everything present is applied to one SDK option set,
        /// and that set is saved once at the end.
        /// </summary>
        void updateTrayUserOptions(IXVEVO.GARROLOR.ServiceModel.TraySortAndFilterUserOptions userOptions)
        {
            IXVEVO.GARROLOR.SDK.TraySortAndFilterUserOptions to = new IXVEVO.GARROLOR.SDK.TraySortAndFilterUserOptions(_database);

            if (userOptions.DefaultFavoriteFilter != null)
            {
                foreach (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimtype in userOptions.DefaultFavoriteFilter.Keys)
                {
                    to.SetDefaultFavoriteFilters((SDK.BaseObjectTypes)trimtype, userOptions.DefaultFavoriteFilter[trimtype]);
                }
            }
            if (userOptions.DefaultFavoritesSort != null)
            {
                foreach (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimtype in userOptions.DefaultFavoritesSort.Keys)//peferences BaseObjectTypes
                {
                    to.SetDefaultFavoritesSort((SDK.BaseObjectTypes)trimtype, userOptions.DefaultFavoritesSort[trimtype]);
                }
            }
            if (userOptions.DefaultRecordFilters != null)
            {
                foreach (IXVEVO.GARROLOR.ServiceModel.TrayType trayType in userOptions.DefaultRecordFilters.Keys)
                {
                    to.SetDefaultRecordFilters(trayType, userOptions.DefaultRecordFilters[trayType]);
                }
            }
            if (userOptions.DefaultRecordSort != null)
            {
                foreach (IXVEVO.GARROLOR.ServiceModel.TrayType trayType in userOptions.DefaultRecordSort.Keys)
                {
                    to.SetDefaultRecordSort(trayType, userOptions.DefaultRecordSort[trayType]);
                }
            }

            to.Save();

        }

        #region public method
        /// <summary>
        /// 
        /// </summary>
        /// <param name="options"></param>
        /// <param name="userOptionSetId"></param>
        /// <returns>new user options value</returns>
        /// <exception cref="ArgumentException">when value from client can't be set</exception>
        public object UpdateUserOptions(IXVEVO.GARROLOR.ServiceModel.IUserOptions options, UserOptionSetIds userOptionSetId)
        {
            // Calls DatabasePool.EmptyPool before any option is read or written.
            Services.Common.DatabasePool.EmptyPool();
            TrimUserOptionSet userOptions = new TrimUserOptionSet(_database, userOptionSetId);

            // Loads global values into the generic option set. Only the final branch below saves
            // that set, but SaveAsGlobalSetting at the end runs on it for every branch.
            if (options.LoadFromGlobalSetting)
            {
                userOptions.LoadFromGlobalSetting();
            }

            // Recent searches, favourite searches and tray options are written through their own
            // SDK option classes, each saved in its own code.
            if (options is IXVEVO.GARROLOR.ServiceModel.RecentSearchMethodsUserOptions)
            {
                setClauses((options as IXVEVO.GARROLOR.ServiceModel.RecentSearchMethodsUserOptions).SearchClauses, delegate(BaseObjectTypes trimType, SearchClauseOrFieldDefList clauses)
                {
                    RecentSearchMethodsUserOptions recent = new RecentSearchMethodsUserOptions(_database);
                    recent.SetMethods(clauses, trimType);
                    return recent;
                });
            }
            else if (options is IXVEVO.GARROLOR.ServiceModel.FavoriteSearchMethodsUserOptions)
            {
                setClauses((options as IXVEVO.GARROLOR.ServiceModel.FavoriteSearchMethodsUserOptions).SearchClauses, delegate(BaseObjectTypes trimType, SearchClauseOrFieldDefList clauses)
                {
                    FavoriteSearchMethodsUserOptions favorites = new FavoriteSearchMethodsUserOptions(_database);
                    favorites.SetMethods(clauses, trimType);
                    return favorites;
                });
            }
            else if (options is IXVEVO.GARROLOR.ServiceModel.TraySortAndFilterUserOptions)
            {
                updateTrayUserOptions(options as IXVEVO.GARROLOR.ServiceModel.TraySortAndFilterUserOptions);
            }
            else
            {
                // Any other option type is copied into the generic option set by
                // TrimOptionsUpdater and then saved.
                TrimOptionsUpdater optionsUpdater = new TrimOptionsUpdater(this);
                optionsUpdater.update(options, userOptions);

                userOptions.Save();
            }

            if (options.SaveAsGlobalSetting)
            {
                userOptions.SaveAsGlobalSetting();
            }

            // Returns the values read back through GetOptions for the same set, not the values
            // that were sent.
            return GetOptions(userOptionSetId);
        }

        /// <summary>
        /// Parses the query with the type's search and returns its stack of clauses and operators
        /// in model form.
        /// </summary>
        public IXVEVO.GARROLOR.ServiceModel.TrimSearchStack ParseSearch(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType, string query)
        {
            TrimMainObjectSearch search = new TrimMainObjectSearch(_database, (BaseObjectTypes)trimType);
            search.SetSearchString(query);
            return search.GetSearchAsStack().ToModel();
        }

        /// <summary>
        /// Id and Uri are refused before a definition is built, leaving propertyDef null. For any
        /// other property the definition is always returned, even when false comes back because it
        /// is read only.
        /// </summary>
        public bool TryMakeWriteablePropertyDef(string trimType, string propertyName, out SDK.PropertyDef propertyDef)
        {
            propertyDef = null;
            var pId = propertyName.ToPropertyId(trimType);
            //id, uri are read-only
            if (pId == PropertyIds.Id || pId == PropertyIds.Uri)
            {
                return false;
            }
            propertyDef = this.MakePropertyDef(pId);
            return !propertyDef.IsReadOnly;
        }

        /// <summary>
        /// Reads the property from the set. A pass-through error is raised as ArgumentException
        /// before any conversion. Then the actual value for the declared type is extracted and
        /// converted to SDK form where ToSDKFormat knows the type.
        /// </summary>
        public object GetPropertyValue(IXVEVO.GARROLOR.ServiceModel.PropertySet propertySet, System.Reflection.PropertyInfo propertyInfo)
        {
            object propertyValue = propertySet.GetPropertyOrField(propertyInfo);

            if (propertyValue is IXVEVO.GARROLOR.ServiceModel.ITrimProperty)
            {
                IXVEVO.GARROLOR.ServiceModel.ITrimProperty itp = (IXVEVO.GARROLOR.ServiceModel.ITrimProperty)propertyValue;
                if (!String.IsNullOrEmpty(itp.GetPassThroughError()))
                {
                    throw new ArgumentException(itp.GetPassThroughError());
                }
            }

            propertyValue = propertySet.extractActualValue(propertyValue, propertyInfo.PropertyType);
            object converted;

            if (ToSDKFormat(propertyValue, out converted))
            {
                return converted;
            }
            else
            {
                return propertyValue;
            }
        }
        /// <summary>
        /// The string is parsed into a value for the given property id, and the bulk loader looks
        /// up the location that matches it.
        /// </summary>
        long findLocation(BulkDataLoader bulkLoader, IXVEVO.GARROLOR.SDK.PropertyIds pid, string val)
        {
            IXVEVO.GARROLOR.SDK.PropertyValue pv = new SDK.PropertyValue(pid);
            pv.SetValueFromString(val);
            return bulkLoader.FindLocation(pv);
        }

        /// <summary>
        /// tmo can be new(not yet saved to TRIM server) or exists in our system
        /// </summary>
        /// <param name="request"></param>
        /// <param name="tmo"></param>
        public void SetWritableFields(IXVEVO.GARROLOR.ServiceModel.TrimMainObject request, IXVEVO.GARROLOR.SDK.TrimMainObject tmo, Action<string, FieldDefinition, UserFieldValue> updateFieldValue)
        {
            // Only objects that implement ITrimUserFields and requests with Fields are handled.
            // Each field is found through the overload that uses no caches, and names that are not
            // found are skipped.
            if (tmo is ITrimUserFields && request.Fields != null)
            {
                foreach (KeyValuePair<string, IXVEVO.GARROLOR.ServiceModel.ITrimProperty> kv in request.Fields)
                {
                    IXVEVO.GARROLOR.SDK.FieldDefinition fieldDef = null;
                    if (this.FindFieldDefinitionbyServiceName(tmo.TrimType, kv.Key, out fieldDef))
                    {
                        // IgnoreIrrelevantFields null or false writes every field found; true
                        // writes only fields whose definition IsUsedFor this object.
                        if ((request.IgnoreIrrelevantFields == null || request.IgnoreIrrelevantFields == false) || (request.IgnoreIrrelevantFields == true && fieldDef.IsUsedFor(tmo)))
                        {
                            // A value whose StringValue is not empty stops the whole update with
                            // an ArgumentException, using that text as the message.
                            if (kv.Value != null && !string.IsNullOrEmpty(kv.Value.StringValue))
                            {
                                throw new ArgumentException(kv.Value.StringValue);
                            }

                            object val;
                            // Values that ToSDKFormat cannot convert, including a null entry, are
                            // skipped and leave the field as it is.
                            if (this.ToSDKFormat(kv.Value, out val))
                            {
                                // Checked in order: date, null (a reference that resolved to
                                // nothing, passed on as a null value to clear the field), main
                                // object, then any other .NET value.
                                if (val is TrimDateTime)
                                {
                                    updateFieldValue(kv.Key, fieldDef, new UserFieldValue(val as TrimDateTime));
                                }
                                else if (val == null)
                                {
                                    updateFieldValue(kv.Key, fieldDef, null);
                                }
                                else if (val is TrimMainObject)
                                {
                                    updateFieldValue(kv.Key, fieldDef, new UserFieldValue(val as TrimMainObject));
                                }
                                else
                                {
                                    updateFieldValue(kv.Key, fieldDef, UserFieldValue.FromDotNetObject(val));
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method loads and returns the TrimMainObject according to Uri and TrimType,
        /// it is NOT responsible for dispose the tmo.
        /// </summary>
        /// <param name="trimType">Trim type (from IXVEVO.GARROLOR.ServiceModel)</param>
        /// <param name="uri">Uri passed as an number</param>
        /// <returns>the TrimMainObject for the Uri type</returns>
        public TrimMainObject FindTrimObjectByUri(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType, Int64 uri)
        {
            // The model type is cast to the SDK type by number; the object is left for the caller
            // to dispose.
            return _database.FindTrimObjectByUri((IXVEVO.GARROLOR.SDK.BaseObjectTypes)trimType, uri);
        }


        /// <summary>
        /// This method loads and returns the TrimMainObject the reference points to,
        /// it is NOT responsible for dispose the tmo.
        /// </summary>
        /// <param name="trimObjectRef">reference to the object</param>
        /// <returns>the TrimMainObject for the reference</returns>
        public TrimMainObject FindTrimObject(IXVEVO.GARROLOR.ServiceModel.TrimMainObjectRef trimObjectRef)
        {
            // The reference resolves itself against the wrapped database.
            return trimObjectRef.FindTrimObject(_database);
        }

        public Location GetCurrentUser()
        {
            // Location of the user the database is connected as.
            return _database.CurrentUser;
        }

        /// <summary>
        /// dispose the TRIM database object
        /// </summary>
        public void DisposeDatabase()
        {
            // Safe to call more than once: after the first call the field is null and later calls
            // do nothing.
            if (_database != null)
            {
                _database.Dispose();
                _database = null;
            }

        }

        /// <summary>
        /// This  method spawns a new TrimDatabaseManger, it return new TrimDatabaseManger that established in a  different
        /// TOM thread.the caller is responsbile for dispose it
        /// </summary>
        /// <returns>new TrimDatabaseManger</returns>
        /// <exception cref="TrimException">
        /// throw if connection to TRIM server is failed
        /// </exception>
        public ITrimDatabaseManager Spawn()
        {
            // Opens a database from the pool with the saved id and trusted user only; the client
            // IP address kept in the profile is not passed.
            return new TrimDatabaseManager(DatabasePool.GetDatabase(_databaseProfile.Id, _databaseProfile.TrustedUser));
        }
        #endregion
        public IXVEVO.GARROLOR.ServiceModel.ObjectDef[] GetObjectDefs(IXVEVO.GARROLOR.ServiceModel.ObjectDefDetails request)
        {
            ObjectDefList objs = null;
            // A non-zero TrimType takes precedence over ObjectType. If both are unset, the request
            // is refused.
            if (request.TrimType != 0)
            {
                // A single definition for the requested type, with no look at ObjectType.
                objs = new ObjectDefList { new ObjectDef((BaseObjectTypes)request.TrimType, _database) };
            }
            else if (request.ObjectType != null)
            {
                switch (request.ObjectType)
                {
                    case IXVEVO.GARROLOR.ServiceModel.TrimObjectType.All:
                        // All, Main and Searchable map straight onto SDK selections.
                        objs = ObjectDef.SelectAllObjects(_database);
                        break;
                    case IXVEVO.GARROLOR.ServiceModel.TrimObjectType.Main:
                        objs = ObjectDef.SelectAllMainObjects(_database);
                        break;
                    case IXVEVO.GARROLOR.ServiceModel.TrimObjectType.Searchable:
                        objs = ObjectDef.SelectAllSearchableObjects(_database);
                        break;
                    case IXVEVO.GARROLOR.ServiceModel.TrimObjectType.Core:
                        //so the sdk doesn't do this for us
                        var useableObjects = new BaseObjectTypes[] { BaseObjectTypes.Record, BaseObjectTypes.Request,
						(BaseObjectTypes)9, (BaseObjectTypes)122, (BaseObjectTypes)82, (BaseObjectTypes)83,
						(BaseObjectTypes)10, (BaseObjectTypes)21, (BaseObjectTypes)38, (BaseObjectTypes)29,
						(BaseObjectTypes)26, (BaseObjectTypes)106, (BaseObjectTypes)69, (BaseObjectTypes)40};

                        // Core keeps only the objects whose ids are in the fixed list, in the
                        // order SelectAllObjects returns them, not in the list's order.
                        objs = new ObjectDefList(ObjectDef.SelectAllObjects(_database).Where(odef => { return useableObjects.Any(id => { return id == odef.Id; }); }).ToArray());
                        break;
                }
            }
            else throw new ArgumentNullException("ObjectType", "Neither TrimType nor ObjectType is set.");

            // A fixed set of twelve ids is removed from every result, including a TrimType asked
            // for directly, which then yields an empty array.
            return objs.Where(odef =>
            {
                return odef.Id != (BaseObjectTypes)78
                    && odef.Id != (BaseObjectTypes)79
                    && odef.Id != (BaseObjectTypes)84
                    && odef.Id != (BaseObjectTypes)96
                    && odef.Id != (BaseObjectTypes)63
                    && odef.Id != (BaseObjectTypes)76
                    && odef.Id != (BaseObjectTypes)65
                    && odef.Id != (BaseObjectTypes)64
                    && odef.Id != (BaseObjectTypes)77
                    && odef.Id != (BaseObjectTypes)80
                    && odef.Id != (BaseObjectTypes)81
                    && odef.Id != (BaseObjectTypes)95;
            }).Select(odef =>
            {
                // Both stay null unless the request asks for them.
                IXVEVO.GARROLOR.ServiceModel.DataEntryForm[] dataEntryFormDefinition = null;
                IXVEVO.GARROLOR.ServiceModel.MultiFieldSearchForm defaultSearchFormDefinition = null;

                //This .Net code will fail when converting the JSON to use as we know "Address" is not valid
                if (request.IncludeDataEntryForms
                    && odef.Id != BaseObjectTypes.Record
                    && odef.Id != (BaseObjectTypes)9)
                {
                    // Forms are built only when requested and never for Record or id 9. The form
                    // source and the converter are both disposed once the form XML has been
                    // parsed.
                    using (ObjectDefDataEntryFormSource dataEntryFormSource = new ObjectDefDataEntryFormSource(odef, _database, request.SimpleForm))
                    {
                        using (DataEntryFormConverter dataEntryFormConverter = new DataEntryFormConverter(dataEntryFormSource))
                        {
                            dataEntryFormDefinition = new IXVEVO.GARROLOR.ServiceModel.DataEntryForm[] { dataEntryFormConverter.ParseFormXml(null) };
                        }
                    }
                }

                if (request.IncludeDefaultSearchForms)
                {
                    // The database's default search form for the type is turned into a model form
                    // only when requested.
                    defaultSearchFormDefinition = SearchFormSearchDefinitionCustomProperty.MakeForm(_database.GetDefaultSearchForm(odef.Id), _database, odef.Id);
                }

                // Copies the definition's flags, names, property ids and clause ids into the model
                // object.
                IXVEVO.GARROLOR.ServiceModel.ObjectDef result = new IXVEVO.GARROLOR.ServiceModel.ObjectDef()
                {
                    DataEntryFormDefinition = dataEntryFormDefinition,
                    Id = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)odef.Id,
                    Abbreviation = odef.Abbreviation,
                    AvailableOffline = odef.AvailableOffline,
                    Caption = odef.Caption,
                    CaptionPlural = odef.CaptionPlural,
                    HasAudit = odef.HasAudit,
                    HasBarcode = odef.HasBarcode,
                    HasContextMenu = odef.HasContextMenu,
                    HasCopiedSecurity = odef.HasCopiedSecurity,
                    HasFavorites = odef.HasFavorites,
                    HasHierarchy = odef.HasHierarchy,
                    HasLabels = odef.HasLabels,
                    HasNotes = odef.HasNotes,
                    HasPrimaryACL = odef.HasPrimaryACL,
                    HasCopiedACL = odef.HasCopiedACL,
                    HasSecurity = odef.HasSecurity,
                    HasUserFields = odef.HasUserFields,
                    HasValidDateRange = odef.HasValidDateRange,
                    HierarchySearchClauseId = odef.HierarchySearchClauseId,
                    Icon = odef.Icon,
                    IsChild = odef.IsChild,
                    InXMLSchema = odef.InXMLSchema,
                    Name = odef.Name,
                    NamePropertyId = odef.NamePropertyId,
                    NotesPropertyId = odef.NotesPropertyId,
                    PrefixPropertyId = odef.PrefixPropertyId,
                    PrefixSearchClauseId = odef.PrefixSearchClauseId,
                    ToolTipPropertyId = odef.ToolTipPropertyId,
                    DefaultSearchFormDefinition = defaultSearchFormDefinition,
                    PurposeEnum = odef.PurposeEnum
                };

                // ACL enums are filled only when the object has that kind of ACL; otherwise they
                // keep their defaults.
                if (odef.HasPrimaryACL)
                {
                    result.PrimaryACLEnum = odef.PrimaryACLEnum;
                }
                if (odef.HasCopiedACL)
                {
                    result.CopiedACLEnum = odef.CopiedACLEnum;
                }
                // The purpose enum's type is found by reflection, using the SDK namespace plus the
                // enum's name, and each of its values is checked. An SDK enum type with that exact
                // name must exist, or Enum.GetValues receives null and throws
                // ArgumentNullException.
                if (odef.PurposeEnum != IXVEVO.GARROLOR.SDK.AllEnumerations.None)
                {
                    List<string> havePurposeParameterList = new List<string>();
                    result.ExtraPurposeEnums = new IXVEVO.GARROLOR.ServiceModel.AllEnumByKeyDictionary();
                    result.ExtraPurposeObjectTypes = new IXVEVO.GARROLOR.ServiceModel.BaseObjectTypeByKeyDictionary();
                    Assembly assembly = typeof(IXVEVO.GARROLOR.SDK.AllEnumerations).Assembly;
                    string sdknameSpace = typeof(IXVEVO.GARROLOR.SDK.AllEnumerations).Namespace;
                    foreach (var eenum in Enum.GetValues(assembly.GetType(sdknameSpace + "." + odef.PurposeEnum)))
                    {
                        if (odef.HasExtraPurposeParameter((int)eenum))
                        {
                            havePurposeParameterList.Add(eenum.ToString());
                        }
                        // For each value an object type is checked first, so a value with both
                        // gets only the object type entry.
                        if (odef.ExtraPurposeObjectType((int)eenum) != BaseObjectTypes.Undefined)
                        {
                            result.ExtraPurposeObjectTypes.Add(eenum.ToString(), (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)odef.ExtraPurposeObjectType((int)eenum));
                        }
                        else if (odef.ExtraPurposeEnum((int)eenum) != SDK.AllEnumerations.None)
                        {
                            result.ExtraPurposeEnums.Add(eenum.ToString(), odef.ExtraPurposeEnum((int)eenum));
                        }
                    }

                    // Lists the value names that take an extra purpose parameter.
                    result.HaveExtraPurposeParamater = havePurposeParameterList.ToArray();
                }
                return result;
            }).ToArray();
        }
        #endregion

        #region Preview

        /// <summary>
        /// Asks the record for a thumbnail file path. When there is none, it draws the record's
        /// extension in 30 point bold dark gray Arial at (50, 100) on the placeholder bitmap and
        /// returns that image as PNG.
        /// </summary>
        public ServiceStack.HttpResult GetThumbnail(IXVEVO.GARROLOR.SDK.Record record)
        {
            string fullname = record.GetThumbnail(null, true);
            if (string.IsNullOrEmpty(fullname))
            {
                //when record has no thumbnail we return an image showing the extension of the record, its better than literal string
                MemoryStream ms = new MemoryStream();
                System.Drawing.Bitmap thumb = IXVEVO.GARROLOR.Framework.Services.Images.placeholderThumbnail;
                System.Drawing.PointF firstLocation = new System.Drawing.PointF(50f, 100f);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(thumb))
                {
                    using (System.Drawing.Font arialFont = new System.Drawing.Font("Arial", 30f, System.Drawing.FontStyle.Bold))
                    {
                        g.DrawString(record.Extension, arialFont, System.Drawing.Brushes.DarkGray, firstLocation);
                    };
                }

                // The stream is rewound after Save, so HttpResult serves the image from its start.
                thumb.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                return new ServiceStack.HttpResult(ms, MimeTypes.ImagePng);
            }
            else
            {
                // The file is read fully into memory, and its MIME type is chosen from the file
                // name's extension.
                FileInfo fi = new FileInfo(fullname);
                string mimeType = MimeTypes.GetMimeType(fullname);
                return new ServiceStack.HttpResult(fi.ReadFully(), mimeType);
            } 
        }
        #endregion
    }
}
