using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Collections.Specialized;
using System;
using ServiceStack;
using ServiceStack.Logging;
using IXVEVO.GARROLOR.ServiceModel.DataModel.Core;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using System.Diagnostics;
using IXVEVO.Trim.UserDataLayer.Component.Valence;
using IXVEVO.Trim.UserDataLayer.Component;
using ServiceStack.Web;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.Web.Configuration;
using TrimSearchOperatorType = IXVEVO.GARROLOR.SDK.TrimSearchOperatorType;

namespace IXVEVO.GARROLOR.Service.ModelToSDKconvert
{
    /// <summary>
    /// this class is all conversions from the Model (next gen service aPI) objects such as TrimObject to the TrimSDK objects such as trim.TrimObject. The idea is to
    /// get everything working (cause its going away the the downstream client architecture) before lining it on top of the new service model.
    /// </summary>
    public static class ModelToSDKconvert
    {

        #region Member Variables

        /// <summary>
        /// Maps each comparison prefix to its operator. AddClause takes the first key that the
        /// value starts with, so the two-character operators are added before "=", "&gt;" and
        /// "&lt;"; otherwise "&lt;=5" would match "&lt;" and leave "=5" as the criteria.
        /// </summary>
        private static Dictionary<string, SDK.ComparisonType> _comparisonOperators = new Dictionary<string, SDK.ComparisonType>();
        /// <summary>
        /// Set of parameters that we use for system purposes, we do not expect these to be part of the query string parameters
        /// </summary>
        private static string[] _systemNames = new string[] { "start", "pageSize", "sortBy", "properties", "descendantProperties",
            "propertySets", "filter", "fromSearch", "PropertyValue", "stringDisplayType",
            "purpose", "purposeExtra", "IncludePropertyDefs", "ApplyDefaults", "ExcludeCount",
             "CountResults", "CustomFieldParameters", "Options" };

        #endregion

        #region Constructors

        static ModelToSDKconvert()
        {
            _comparisonOperators.Add("<>", SDK.ComparisonType.NotEqual);
            _comparisonOperators.Add("<=", SDK.ComparisonType.LessThanOrEqual);
            _comparisonOperators.Add(">=", SDK.ComparisonType.GreaterThanOrEqual);
            _comparisonOperators.Add("=", SDK.ComparisonType.Equal);
            _comparisonOperators.Add(">", SDK.ComparisonType.GreaterThan);
            _comparisonOperators.Add("<", SDK.ComparisonType.LessThan);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds one function profile per item of the SDK enum named by FunctionEnum. Each profile
        /// is keyed by the enum field name, which is found by looking that type up by name in the
        /// SDK assembly.
        /// </summary>
        public static TrimAccessControlList AccessControlToModel(this SDK.TrimAccessControlList trimAclList)
        {
            TrimAccessControlList model = new TrimAccessControlList() { FunctionEnum = trimAclList.FunctionEnum };
            SDK.Enum sdkEnum = new SDK.Enum(trimAclList.FunctionEnum);

            Type enumType = typeof(SDK.Record).Assembly.GetType(string.Format("IXVEVO.GARROLOR.SDK.{0}", trimAclList.FunctionEnum));

            foreach (var enumItem in sdkEnum.GetItemArray())
            {
                string fieldName = System.Enum.GetName(enumType, enumItem.Value);
                model.FunctionProfiles.Add(fieldName, new TrimAccessControlFunction()
                {
                    AsString = trimAclList.get_AsString(enumItem.Value),
                    Caption = enumItem.Caption,
                    Setting = (AccessControlSettings)trimAclList.get_CurrentSetting(enumItem.Value),
                    ReferenceStyle = trimAclList.get_ReferenceStyle(enumItem.Value),
                    AccessLocations = trimAclList.GetAccessLocations(enumItem.Value).Select(sdkLoc => new LocationRef() { Uri = sdkLoc.Uri, SortName = sdkLoc.SortName, FullFormattedName = sdkLoc.FullFormattedName }).ToList()
                });
            }

            return model;
        }

        /// <summary>
        /// Converts a trim security profile from a SDK into a Model, needs the full default descendant chain to do the
        /// convert, as not all elements (like caveat) embed the entire defaultchain into the object.
        /// </summary>
        /// <param name="record"></param>
        /// <param name="database"></param>
        /// <param name="descendantProperties"></param>
        /// <returns></returns>
        public static TrimSecurityProfile SecurityToModel(this SDK.ITrimSecurity record, SDK.Database database, IEnumerable<string> descendantProperties)
        {
            TrimSecurityProfile returnModel = new TrimSecurityProfile();
            SDK.TrimSecurityProfile inboundSecurityProfile = record.SecurityProfile;
            returnModel.AlwaysHighest = inboundSecurityProfile.AlwaysHighest;
            returnModel.AsEmailString = inboundSecurityProfile.AsEmailString;
            returnModel.AsString = inboundSecurityProfile.AsString;

            // Any failure while reading the level is swallowed, and SecurityLevel is left unset on
            // the model.
            try
            {
                SDK.SecurityLevel level = inboundSecurityProfile.SecurityLevel;
                if (level != null)
                {
                    PropertyConverter cvt = new PropertyConverter(database);
                    var translateExtra = new List<string> { "Abbreviation", "LevelNumber", "Name", "ToolTip" };
                    if (descendantProperties != null)
                        translateExtra.AddRange(descendantProperties);
                    returnModel.SecurityLevel = cvt.GetRawObjectValue(level, translateExtra) as SecurityLevelRef;
                }
            }
            catch
            { /* some places throw an exception if you access the securityLevel with an invalid version of trim (for example 8.3 will not do the security_level field. */
            }

            if (record is SDK.Record)
            { /* read the security on these */
                // Trim9635: security array starts with a '[', remove it
                string[] splitCaveats = (record as SDK.Record).Security.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
                PropertyConverter converter = new PropertyConverter(database);
                var translateExtra = new List<string> { "CaveatNumber", "Name", "ToolTip" };
                if (descendantProperties != null)
                    translateExtra.AddRange(descendantProperties);
                // Each name is trimmed and looked up in the database; names with no matching
                // caveat are skipped.
                foreach (var caveatString in splitCaveats)
                {
                    SDK.SecurityCaveat caveatByName = database.FindTrimObjectByName(SDK.BaseObjectTypes.SecurityCaveat, caveatString.Trim()) as SDK.SecurityCaveat;
                    if (caveatByName != null)
                        returnModel.Caveats.Add(converter.GetRawObjectValue(caveatByName, translateExtra) as SecurityCaveatRef);
                }
            }


            return returnModel;
        }


        /// <summary>
        /// Converts a LocationList into a series of TrimObjectRef's
        /// The conversion into a trimobject will walk the property set provided and construct the object from that.
        /// </summary>
        /// <param name="locationList"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public static LocationRef[] ToModel(this SDK.LocationList locationList, IMainObjectRequest request)
        {
            // A null request is rejected here.
            if (request == null)
                throw new ArgumentException("request");
            List<LocationRef> modelLocList = new List<LocationRef>();
            // With no descendant properties requested, each location is converted with an empty
            // selector list.
            var descProps = new PropertySelector[] { };

            if (request.DescendantProperties != null)
                descProps = request.DescendantProperties.Select(s => new PropertySelector(s)).ToArray();

            foreach (SDK.Location loc in locationList)
            {
                ITrimObject cvtLoc = loc.ToRefModel(BaseObjectTypes.Location, descProps);
                modelLocList.Add(cvtLoc as LocationRef);
            }

            return modelLocList.ToArray();
        }


        public static ITrimObject ToModel(this SDK.TrimMainObject tmo, BaseObjectTypes trimType, params PropertySelector[] properties)
        {
            // The database taken from the object is disposed when this conversion ends.
            using (var db = tmo.Database)
            {
                var cvt = new PropertyConverter(db);
                var request = new TrimMainObjectSearch() { TrimType = trimType };
                return cvt.Convert(tmo, request, properties.Select(pp => pp.ToString()), false) as TrimObject;
            }
        }

        public static ITrimObject ToRefModel(this SDK.TrimMainObject tmo, BaseObjectTypes trimType, params PropertySelector[] properties)
        {
            using (var db = tmo.Database)
            {
                var cvt = new PropertyConverter(db);
                TrimMainObjectSearch trimMainObjectSearch = new TrimMainObjectSearch();
                trimMainObjectSearch.TrimType = trimType;
                return cvt.GetRawObjectValue(tmo, properties.Select(pp => pp.ToString()).ToList()) as ITrimObject;
            }
        }

        public static TrimMainObjectRef ToRefModel(this SDK.TrimMainObject tmo, IMainObjectRequest request)
        {
            using (var db = tmo.Database)
            {
                // This overwrites TrimType on the caller's request object to match the object
                // being converted.
                request.TrimType = (BaseObjectTypes)tmo.TrimType;
                PropertyBuilder properties = new PropertyBuilder(tmo, request);
                var cvt = new PropertyConverter(db);
                TrimMainObjectRef retV = cvt.Convert(tmo, request, properties, true) as TrimMainObjectRef;
                // StringValue is always taken from NameString, whatever properties were requested.
                retV.StringValue = tmo.NameString;
                return retV;
            }
        }

        public static TrimSearchClause ToModel(this SDK.TrimSearchStackItem item, SDK.Database database)
        {
            TrimSearchClause ret = item.ConvertTo<TrimSearchClause>();
            // Empty captions become null.
            if (ret.ParameterCaption == string.Empty)
                ret.ParameterCaption = null; // clear out empty string

            if (ret.ShortParameterCaption == string.Empty)
                ret.ShortParameterCaption = null; // clear out empty string

            if ((item as SDK.TrimSearchClause).IsFieldSearch)
            {
                ret.Field = new FieldDefinitionRef { Uri = (item as SDK.TrimSearchClause).Field.Uri };

                if ((item as SDK.TrimSearchClause).Field.LookupSet != null)
                {
                    ret.LookupValues = (item as SDK.TrimSearchClause).Field.LookupSet.ItemsAsArray();
                }
            }


            // set the ret.EnumName and EnumName
            var searchClauseDef = new SDK.SearchClauseDef((item as SDK.TrimSearchClause).ClauseId, database);
            if (searchClauseDef.ParameterFormat == SDK.PropertyFormats.Enum)
            {
                ret.EnumName = (AllEnumerations)searchClauseDef.GetEnumTypeParameter();
                ret.EnumItems = ret.EnumName.GetFormEnumItems(database);
            }
            // we work a bit harder on sub query objects and return the trim object if its not a complex type still. we want the string info to display next to the uri
            if ((item as SDK.TrimSearchClause).SubQueryObjectType != SDK.BaseObjectTypes.NotSet)
            {
                try
                {
                    // Finds the sub-query object either by uri or by name. For example, a
                    // CriteriaString of "42" gives "uri:42 OR 42".
                    var toFind = new TrimMainObjectRef() { FindBy = string.Format("uri:{0} OR {0}", ret.CriteriaString), TrimType = (BaseObjectTypes)(item as SDK.TrimSearchClause).SubQueryObjectType };
                    SDK.TrimMainObject found = toFind.FindTrimObject(database);
                    ret.CriteriaObject = (MakeGenericMainObjectResponse.MakeResponse(found,
                        new PropertyConverter(database),
                        new BaseMainObjectMethod { TrimType = (BaseObjectTypes)(item as SDK.TrimSearchClause).SubQueryObjectType, Properties = new List<string> { "NameString", "Icon", "RecordTitle" } })
                        as ITrimMainObjectSearchResponse).GetSimpleResults()[0] as TrimMainObject;
                }
                catch { }
            }

            return ret;
        }

        public static TrimSearchStack ToModel(this SDK.TrimSearchStack fromStack)
        {
            TrimSearchStack retStack = new TrimSearchStack();
            foreach (var item in fromStack)
            {
                if (item.IsOperator)
                {
                    retStack.Add(new TrimSearchOperator() { OperatorType = (item as SDK.TrimSearchOperator).OperatorType });
                }
                else
                {
                    // A database instance is taken for each clause and disposed once that clause
                    // is converted.
                    using (var db = fromStack.Database)
                    {
                        TrimSearchClause convertedClause = item.ToModel(db);
                        retStack.Add(convertedClause);
                    }
                }
            }

            return retStack;
        }

        /// <summary>
        /// Convert our searchClause TrimSearchClause DTO into a TrimSearchClause SDK.
        /// </summary>
        /// <param name="searchClause"></param>
        /// <returns></returns>
        public static SDK.TrimSearchClause ToSDK(this TrimSearchClause searchClause, SDK.BaseObjectTypes trimType, SDK.Database database)
        {
            // setup, we do not expect to be called when called without a legit stack.
            ITrimDatabaseManager dbm = new TrimDatabaseManager(database);

            // two main methods of converting the clause back to the searchClause
            SDK.TrimSearchClause retClause;
            // A clause with a field definition is built from that field; otherwise it is built
            // from ClauseId.
            if (searchClause.Field != null)
            {/* we found a custom field, likely some thing like USER_ or CATEGORY_ or RELATONSHIP */
                retClause = new SDK.TrimSearchClause(database, trimType, searchClause.Field.FindTrimObject(database) as SDK.FieldDefinition);
            }
            else
            {
                retClause = new SDK.TrimSearchClause(database, trimType, searchClause.ClauseId);
            }

            // if its a system defined type I would have expected the enum type but since we recreate these individuall (for java and simple user API-ness) then you have to do the
            // mapping yourself. Might be worth sometime investigating using a generic converter, to use reflection.
            var searchClauseDef = new SDK.SearchClauseDef(retClause.ClauseId, database);

            // handle special cases first, the solution to adding more is likely to have a searchClauseDef definded as to its ParameterFormat, so we can then check again To set those as well.
            if (searchClauseDef.ParameterFormat == SDK.PropertyFormats.Date || searchClauseDef.ParameterFormat == SDK.PropertyFormats.DateTime)
            {
                // note we don't use the comparison operator in the search clause always, if its a negation then the search clauses is set (such as not equals)
                if (searchClause.ComparisonOperator != ComparisonType.NoComparison)
                {
                    retClause.SetCriteriaFromDateComparison(searchClause.ComparisonOperator, dbm.ToTrimDateTime(searchClause.CriteriaString));
                }
                else
                {
                    retClause.SetCriteriaFromString(searchClause.CriteriaString, searchClause.ComparisonOperator);
                }
            }
            else if (searchClauseDef.ParameterFormat == SDK.PropertyFormats.TrimObject && searchClause.CriteriaString.StartsWith("uri:"))
            {
                // as above, we deal with custom fields as well, in this case where we have search clause that use a uri:5 or uri:5,6,7 we wont default to the complex version.
                string[] uris = searchClause.CriteriaString.Substring("uri:".Length).Split(',');
                List<SDK.TrimURI> trimUris = new List<SDK.TrimURI>();
                long uri = 0;
                foreach (string s in uris)
                {
                    if (long.TryParse(s, out uri))
                    {
                        trimUris.Add(uri);
                    }
                }
                retClause.SetCriteriaFromUriArray(trimUris.ToArray());
            }
            else if (searchClauseDef.ParameterFormat != SDK.PropertyFormats.NoParameter)
            {
                retClause.SetCriteriaFromString(searchClause.CriteriaString, searchClause.ComparisonOperator);
            }

            // now set the neg on this
            retClause.IsNegated = searchClause.IsNegated;
            return retClause;
        }

        /// <summary>
        /// Set the search from the json model. We iterate over all stacked items, and either for each operator, set the operator and or for each clause we create
        /// the trimsearchClauses in order to create the clause effectively.
        /// </summary>
        /// <param name="fromStack"></param>
        /// <param name="search"></param>
        public static void SetSearchFromModel(this TrimSearchStack fromStack, SDK.TrimMainObjectSearch search)
        {
            ILog log = LogManager.GetLogger(typeof(ModelToSDKconvert));
            log.Debug("Setting Stack");
            foreach (var item in fromStack)
            {
                TrimSearchStackItem searchItem = item;
                // Stack items are applied in order. Any operator other than And or Not is applied
                // as Or.
                if (searchItem.IsOperator)
                {
                    if ((searchItem as TrimSearchOperator).OperatorType == TrimSearchOperatorType.And)
                    {
                        search.And();
                    }
                    else if ((searchItem as TrimSearchOperator).OperatorType == TrimSearchOperatorType.Not)
                    {
                        search.Not();
                    }
                    else
                    {
                        search.Or();
                    }
                }
                else
                {
                    TrimSearchClause clause = searchItem as TrimSearchClause;
                    // Each clause gets its own database instance, disposed after the clause is
                    // added.
                    using (var db = search.Database)
                    {

                        var sdkClause = clause.ToSDK(search.TrimType, db);
                        search.AddSearchClause(sdkClause);
                    }
                }
            }

            log.Debug("Stack Set");
        }

        #endregion

        #region Helper Methods

        public static IEnumerable<KeyValuePair<string, string>> AsKVP(this NameValueCollection source)
        {
            // A key with several values yields one pair per value. Parameters without a name have
            // a null key.
            return source.AllKeys.SelectMany(source.GetValues, (k, v) => new KeyValuePair<string, string>(k, v));
        }

        private static bool AddClause(SDK.TrimMainObjectSearch search, SDK.TrimSearchClause searchClause, SDK.PropertyOrFieldFormat format, string val)
        {
            /* convert to uri search */
            if (searchClause.ClauseId == SDK.SearchClauseIds.RecUri) // recuri can be single or multiple
            {
                // RecUri accepts one uri or a comma list, such as "1,2,3". long.Parse throws on
                // any non-numeric part.
                if (val.Contains(","))
                    searchClause.SetCriteriaFromUriArray(val.Split(',').Select(s => long.Parse(s)).ToArray());
                else
                    searchClause.SetCriteriaFromSingleUri(long.Parse(val));
                search.AddSearchClause(searchClause);
            }
            else if (format == SDK.PropertyOrFieldFormat.Date || format == SDK.PropertyOrFieldFormat.DateTime || format == SDK.PropertyOrFieldFormat.Number || format == SDK.PropertyOrFieldFormat.String)
            {
                bool set = false;
                foreach (var compValue in _comparisonOperators.Keys)
                {
                    // For example, ">=5" sets "5" with GreaterThanOrEqual, and "<>x" sets "x" with
                    // NotEqual. A value with no operator prefix falls back to the default
                    // comparison.
                    if (val.StartsWith(compValue))
                    {
                        searchClause.SetCriteriaFromString(val.Substring(compValue.Length).Trim(), _comparisonOperators[compValue]);
                        set = true;
                        break;
                    }
                }

                if (!set)
                    searchClause.SetCriteriaFromString(val);
                search.AddSearchClause(searchClause);
            }
            else if (format != SDK.PropertyOrFieldFormat.NoParameter)
            {
                searchClause.SetCriteriaFromString(val);
                search.AddSearchClause(searchClause);
            }
            // ok, we are adding the search clause forceably with a no parameter set of options
            else
            {
                // No-parameter clauses are added with no criteria.
                search.AddSearchClause(searchClause);
            }
            // This always reports success, so each call counts as an added clause.
            return true;
        }

        // Set the search of the SDK.TrimMainObjectSearch from the Query string in the request as a form (converted to a nameValue)
        public static void SetSearchFromQuery(this INameValueCollection query, SDK.TrimMainObjectSearch search)
        {
            int clauseCount = 0;

            // we search boxes are add with an and/or between! if we already added on then use "or"
            if (!string.IsNullOrEmpty(search.SearchString))
                clauseCount++;

            // read the operator
            bool useOr = true;
            // Clauses are joined with Or unless BooleanOperator is "and", in any letter case.
            if (query["BooleanOperator"] != null && query["BooleanOperator"].ToString().ToLower() == "and")
                useOr = false;

            using (var db = search.Database)
            {
                if (query.Original != null)
                {
                    // ok, read out the the q have to and them together with either "and" or "or" depending on what we were given.
                    // we also have to back that is works where the "q" comes after everything else
                    string doubleQuery = null;
                    // First pass: unnamed values and "_____q______" values become the search
                    // string. For example, values a, b and c give "((a and b) and c)".
                    foreach (var kvp in (query.Original as NameValueCollection).AsKVP())
                    {
                        string key = kvp.Key;
                        if (!_systemNames.Any(s => string.Equals(s, key, StringComparison.OrdinalIgnoreCase)))
                        {
                            if (key == null || key == "_____q______") // the html formed query parameter.
                            {
                                if (doubleQuery == null)
                                {
                                    doubleQuery = kvp.Value;
                                }
                                else
                                {
                                    doubleQuery = string.Format("({0} and {1})", doubleQuery, kvp.Value);
                                }
                            }
                        }
                    }
                    // The search string is set before the field clauses so that they are joined
                    // onto it.
                    if (doubleQuery != null)
                    {
                        search.SetSearchString(doubleQuery);
                        clauseCount++;
                    }
                    // ok, we do this again, to set the query string values now
                    foreach (var kvp in (query.Original as NameValueCollection).AsKVP())
                    {
                        string key = kvp.Key;
                        if (!_systemNames.Any(s => string.Equals(s, key, StringComparison.OrdinalIgnoreCase)))
                        {
                            if (key != null && key != "_____q______") // the q was handled above
                            {
                                bool addedClause = false;

                                // ok, try and find the clause, either by a trim definition or by name (if its a custom field). 
                                SDK.SearchClauseIds clauseId = SDK.SearchClauseDef.FindSearchClauseIdFromString(key, search.TrimType, db);
                                if (clauseId != SDK.SearchClauseIds.NoClause)
                                {
                                    SDK.SearchClauseDef clause = new SDK.SearchClauseDef(clauseId, db);

                                    // if it has a parameter or the query string is filled in. 
                                    if (clause.ParameterFormat == SDK.PropertyFormats.NoParameter || !string.IsNullOrEmpty(kvp.Value))
                                    {
                                        var searchClause = new SDK.TrimSearchClause(db, search.TrimType, clauseId);
                                        if (AddClause(search, searchClause, clause.ParameterFormat, kvp.Value))
                                        {
                                            addedClause = true;
                                            clauseCount++;
                                        }
                                    }
                                }
                                else
                                {
                                    SDK.FieldDefinition field;
                                    var dbm = new TrimDatabaseManager(db);
                                    if (dbm.FindFieldDefinitionbyServiceName(search.TrimType, key, out field))
                                    {
                                        if (field.Format == SDK.UserFieldFormats.NoParameter || !string.IsNullOrEmpty(kvp.Value))
                                        {
                                            var searchClause = new SDK.TrimSearchClause(db, search.TrimType, field);
                                            if (AddClause(search, searchClause, field.Format, kvp.Value))
                                            {
                                                addedClause = true;
                                                clauseCount++;
                                            }
                                        }
                                    }
                                }

                                // The join operator is pushed after each clause from the second
                                // onward, combining it with the clauses before.
                                if (addedClause && clauseCount > 1)
                                {
                                    if (useOr)
                                        search.Or();
                                    else
                                        search.And();
                                }
                            }
                        }
                    }
                }
            }
        }

        // Get the Saved Search Xml for every saved search clause
        public static string[] GetSavedSearchXml(this SDK.TrimMainObjectSearch search)
        {
            List<string> retVal = new List<string>();

            // from what I cna tell (ugh, its not a valence object) a single search is created with a single saved
            // search clauses (ie, the saved searc andded to it)
            foreach (SDK.TrimSearchStackItem item in search.GetSearchAsStack())
            {
                // Each saved-search clause is resolved by its bracketed criteria, with the
                // brackets trimmed.
                if (item.IsSearchClause && (item as SDK.TrimSearchClause).ClauseId == SDK.SearchClauseIds.SavedSearch)
                {
                    using (var db = search.Database)
                    {
                        SDK.TrimMainObjectSearch savedSearchFromStack = new SDK.TrimMainObjectSearch(db, SDK.BaseObjectTypes.SavedSearch);
                        savedSearchFromStack.SetSearchString((item as SDK.TrimSearchClause).CriteriaString.Trim('[', ']'));
                        var uriList = savedSearchFromStack.GetResultAsUriArray();
                        // Only the first match is used. The cache is refreshed first so the XML
                        // reflects the stored search; with no match, the clause adds nothing.
                        if (uriList.Count > 0)
                        {
                            db.RefreshCache(SDK.BaseObjectTypes.SavedSearch, uriList[0]);
                            retVal.Add((new SDK.SavedSearch(db, uriList[0])).GetSearch().SearchAsXML);
                        }
                    }
                }
            }
            return retVal.ToArray();
        }

        public static SDK.TrimParserException SetSearch(this SDK.TrimMainObjectSearch search, ITrimSearch request, INameValueCollection query, WebClientSearching config)
        {
            SDK.TrimParserException setException = null;
            if (request is ITrimQuerySearch)
            {
                string q = System.Web.HttpUtility.UrlDecode((request as ITrimQuerySearch).q);
                if (!string.IsNullOrEmpty(q))
                {
                    // The configured recursive-search marker is turned into "+" before parsing.
                    q = q.Replace("&Lt", "<").Replace(config.SearchRecursiveOption, "+"); // set the fake recursive option to +
                    setException = search.SetSearchString(q);
                }
            }
            else if (request is TrimStackSearch)
            {
                (request as TrimStackSearch).SearchStack.SetSearchFromModel(search);
            }
            else if (request is FormSearch)
            {
                query.SetSearchFromQuery(search);
            }

            // update the filters and the sorting. Note that this uses the search string and has to be set AFTER the search from above.
            if (request.ApplyDefaults)
            {
                search.SetFiltersToDefault();
                search.SetSortToDefault();
            }

            // set the options to default as well if requested
            if (request.SetOptionsToDefault)
            {
                search.SetOptionsToDefault();
            }

            // A request filter is applied after any default filters.
            if (!string.IsNullOrEmpty(request.Filter))
            {
                search.SetFilterString(request.Filter);
            }

            // This never returns null; an empty exception is returned when parsing raised none.
            return setException ?? new SDK.TrimParserException();
        }

        #endregion
    }
}
