using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using IXVEVO.GARROLOR.Framework.Services.ModelToSDKconvert;
using ServiceStack;
using ServiceStack.Logging;
using ServiceStack.Web;
using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.Web.Configuration;
using Database = IXVEVO.GARROLOR.SDK.Database;
using Enum = System.Enum;
using GenericPermissions = IXVEVO.GARROLOR.SDK.GenericPermissions;
using ObjectDef = IXVEVO.GARROLOR.SDK.ObjectDef;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using SearchClauseDef = IXVEVO.GARROLOR.SDK.SearchClauseDef;
using TrimSearchClause = IXVEVO.GARROLOR.SDK.TrimSearchClause;
using TrimSearchStackItem = IXVEVO.GARROLOR.SDK.TrimSearchStackItem;

#pragma warning disable 618

namespace IXVEVO.GARROLOR.Service
{
    #region TrimOptionsUpdater

    public class TrimOptionsUpdater : BaseTrimObjectUpdater
    {
        
        
        public
        TrimOptionsUpdater(ITrimDatabaseManager trimDatabaseManager) 
                      : base(trimDatabaseManager)
                {

                }


        /// <summary>
        /// Updates a TrimUserOptionSet
        /// </summary>
        public void update(PropertySet request, TrimUserOptionSet optionSet)
        {

            updateProperties(request, optionSet, optionSet.OptionSetType.ToString(), null);



        }


    }

    #endregion

    #region TrimChildObjectUpdater

    public class TrimChildObjectUpdater : BaseTrimObjectUpdater
    {

        public TrimChildObjectUpdater(ITrimDatabaseManager trimDatabaseManager) : base(trimDatabaseManager)
        {
            
        }


        /// <summary>
        /// Updates a TrimChildObject
        /// </summary>
        public void update(ServiceModel.TrimChildObject request, SDK.TrimChildObject childObject, SDK.TrimMainObject tmo, IRequest requestContext)
        {
            setActions(request);
            updateProperties(request, childObject, childObject.TrimType.ToString(), requestContext);

            // Call the actions properties
            callActions(request.ActionsToCall, request.TrimType, requestContext, childObject, null, tmo);
        }


    }

    #endregion

    #region TrimObjectUpdater

    public class TrimObjectUpdater<T> : BaseTrimObjectUpdater
        where T : ServiceModel.TrimMainObject
    {
        
        private readonly PropertyConverter _propertyConverter;
        private readonly IXVEVO.GARROLOR.Web.Configuration.WebClientSearching _config;

        

        public TrimObjectUpdater(ITrimDatabaseManager trimDatabaseManager, ServiceModel.TrimMainObjectSearch searchRequest, ServiceDefaults config) 
                                : base (trimDatabaseManager) 
        {
            
            _searchRequest = searchRequest;
            _propertyConverter = _trimDatabaseManager.MakePropertyConverter();
            _config = config.Searching;
        }



    
    

        /// <param name="tmo"> null if does not exist YET </param>
        /// <param name="request"> the request to create the object</param>
        ResponseStatus updateObject(T request, SDK.TrimMainObject tmo, IRequest requestContext)
        {

            setActions(request);
            


            
            // tmo must not be null here because its TrimType is read; update only calls this for
            // non-null objects.
            ResponseStatus responseStatus = updateProperties(request, tmo, tmo.TrimType.ToString(),requestContext);



            // activeField tracks the user field being written, so an exception raised during the
            // write can name that field.
            _trimDatabaseManager.SetWritableFields(request, tmo, delegate(string key, SDK.FieldDefinition fieldDef, UserFieldValue val)
                {
                    activeField = key;
                    addReturnProperty(key);
                    (tmo as ITrimUserFields).SetFieldValue(fieldDef, val);
                }
            );


            // Cleared after a successful write so that later errors are not blamed on a field.
            activeField = null;
            return responseStatus;
        }


        /// <summary>
        /// used when calling UpdatePaper and to all the interface versions too.
        /// </summary>
        IEnumerable getTrimMainObjects(ServiceModel.TrimMainObject request)
        {

             // A batch request yields every matching object. Otherwise it yields exactly one
             // object, which may be null when it cannot be found or created.
             if (request.IsBatch())
             {
                 foreach (SDK.TrimMainObject tmo in _trimDatabaseManager.FindTrimObjects(request))
                {
                    yield return tmo;

                }
               
              }
             else
             {
                 yield return _trimDatabaseManager.FindOrCreateTrimObject(request);
             }
            


        }

       

        
        /// <param name="action"> called after all the properties are set start.Save</param>
        public TrimMainObjectSearchResponse<T> update(T request, IRequest requestContext = null, Action<SDK.TrimMainObject, bool> action = null)
        {

            // This is reset on every call because callActions can set it part-way through a
            // request; it stops any further actions and makes the method return straight after the
            // save.
            _saveButDoNotContinue = false; // used as you can save without going any further

            TrimMainObjectSearchResponse<T> tmor = new TrimMainObjectSearchResponse<T>();

            
            foreach (SDK.TrimMainObject tmo in getTrimMainObjects(request))
            {


                TrimException error = null;
                // Each object starts with no active field, so its errors are not blamed on a
                // field an earlier object failed to write.
                activeField = null;

                
              
                if (tmo != null)
                {

                    try
                    {
                        // The staleness check applies only to existing objects (Uri > 0) that sent
                        // a non-clear DateLastUpdated. Both sides are compared in UTC.
                        if (request.Uri > 0 && request.DateLastUpdated != null)
                        {
                            var dateLastUpdate = request.DateLastUpdated;
                            if (!dateLastUpdate.IsClear)
                            {
                                
                               if (_trimDatabaseManager.ToUtc(tmo.LastUpdatedOn)
                                    >
                                    dateLastUpdate.DateTime.Value.ToUniversalTime())
                                {

                                    // what we are about to do will stop another record to have its date inserted. This will cause what's called a "hole" in the primary Uri key index.
                                    // this means that if we create a record with Uri = 33 but we don't save it, then re-create it, we will end up with a record Uri of 34, then Uri would have the next value in sequence 35.
                                    // this may not be that big a deal to have a hole.
                                    // the fix would be to place the check before the getTrimMainObjects(request) and thus stop the hole. 
                                    // As this is very rare, we wont need to worry about it unless we start seeing a lot of DateLastUpdated errors
                                    throw new HttpError(HttpStatusCode.Conflict, @"DateLastUpdated is older than the current object");

                                }
                            }
                        }
                        



                        // The caller's action runs before the properties are applied, and its
                        // tmo.Error is used later as a warning source.
                        if (action != null)
                        {
                            action(tmo, request.FailOnWarnings == true);
                            error = tmo.Error;

                        }





                        // Properties and user fields are applied before verifying or saving, so a
                        // bad value fails here for this object.
                        ResponseStatus responseStatus = updateObject(request, tmo, requestContext);// do this early to force any errors to the surface
                           

                        if (request.ByPassSave == true)
                        {
                            // we bypass the save and need to reutrn only the object that was being made. Used by Attach record MSOffice Plugin
                            tmo.MakeResponse(_propertyConverter, _searchRequest, tmor);

                        }
                        else
                        {
                            // if we have warnings then we need to preemptivly call verify();

                            bool failOnWarnings = request.FailOnWarnings == true;
                            // The caller's warning is added only when FailOnWarnings is set.
                            if (error != null && error.Warning && failOnWarnings)
                            {

                                setWarningEx(responseStatus, error);


                            }

                            // these is a call second because the first call doesnt actually do the best verify as some of the tests 
                            // exclude checking (like dates) when object isn't created
                            // hopefully tmo.Save() actually does a Verify(true) Call
                            if (!tmo.Verify(failOnWarnings))
                            {
                                setWarning(responseStatus, tmo);

                            }

                            Action onWarning = () => setWarning(responseStatus, tmo);

                            List<IMainObjectActionRequest> actionsToCall = request.ActionsToCall == null ? new List<IMainObjectActionRequest>() : request.ActionsToCall;

                            // these are two checks if we want to stop the quasiSave....
                            if (!_saveButDoNotContinue)
                                callActions(actionsToCall, request.TrimType, requestContext, tmo, onWarning);


                            // With FailOnWarnings set, any error or warning collected so far
                            // returns before Save, so nothing is written. This also ends a batch
                            // at the current object.
                            if (failOnWarnings && responseStatus.Errors != null && responseStatus.Errors.Count > 0)
                            {
                                return new TrimMainObjectSearchResponse<T>{ ResponseStatus = responseStatus ,
                                     TrimType = (ServiceModel.BaseObjectTypes)tmo.TrimType};
                            }

                            tmo.Save();


                            if ( requestContext != null)
                            {
                                // Creates the shared Uri list on first use, so every save within
                                // one request adds to the same list.
                                if (!(requestContext.GetItem("Uris_Updated") is List<long>))
                                    requestContext.SetItem("Uris_Updated", new List<long>());

                                (requestContext.Items["Uris_Updated"] as List<long>).Add((long)tmo.Uri);
                            }


                            if (_saveButDoNotContinue)
                            {
                                tmor.ResponseStatus.Message = SDK.TrimApplicationBase.GetMessage(MessageIds.ActionHasWarning);
                                tmor.ResponseStatus.ErrorCode = "WARN";
                                return tmor;
                            }

                            // Only single updates and validation requests reload and return the
                            // saved object; other batch items are saved without being added to the
                            // results.
                            if (!request.IsBatch() || request.IsForValidation())
                            {
                                using (Database db2 = tmo.Database)
                                {
                                    SDK.TrimMainObject newObject = db2.FindTrimObjectByUri(tmo.TrimType, (long)tmo.Uri);

                                    // If the reload finds nothing, the in-memory object is used,
                                    // so newObject is never null below.
                                    if (newObject == null)
                                        newObject = tmo;

                                    if (newObject != null)
                                    {
                                        if (newObject.HasPermission(GenericPermissions.Read))
                                        {
                                            
                                            newObject.MakeResponse(_propertyConverter, _searchRequest, tmor);

                                            // by integrating this here we allow Outlook to rely on a ServiceMultiPutResponse items to be re-determined possibly without 
                                            // further invocations of the service, those return properties will still come back.
                                            // warnings will also come back in responseStatus.Errors[i] where below i = results.count -1
                                            if (tmor.Results.Count == 1)
                                            {
                                                foreach (IMainObjectActionRequest method in actionsToCall)
                                                {
                                                    if (method is BaseMainObjectMethod)
                                                    {
                                                        (method as BaseMainObjectMethod).UpdateResponseProperty(tmor.Results[0]);
                                                    }
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // return a limited response bases on searchRequest not having permission
                                            newObject.MakeResponse(_propertyConverter, new ServiceModel.TrimMainObjectSearch{TrimType = _searchRequest.TrimType}, tmor);
                                        }



                                    }
                                }
                                

                            }

                        }

                    }
                    catch (Exception er)
                    {
                        // do minimum processing if we getting validating only
                        if (request.IsForValidation() && !request.IsBatch())
                        {
                           
                            var tmorr = tmo.MakeResponse<T>(_propertyConverter, _searchRequest, null);
                            tmorr.ResponseStatus = er.ToResponseStatus();

                            return tmorr;
                        }

                        // are we writing to a userfield and therefore have a active field we can read
                        if (activeField != null  && String.Compare(activeField, "dataentryformdefinition",true) !=0 )
                        {
                    
                            Log.Error(String.Format(IXVEVO.GARROLOR.Framework.Services.Strings.Error_Parameter,activeField,er.Message), er);
                            er = new System.ArgumentException(String.Format(IXVEVO.GARROLOR.Framework.Services.Strings.Error_Parameter,activeField,er.Message));
                        
                        }
                        else
                        {
                            Log.Error(String.Format("Error saving: {0} - {1}", request, er.Message), er);
                        }





                        // In a batch the error is recorded against this object and the loop moves
                        // on to the next one. Each failure overwrites ResponseStatus, so it holds
                        // the last error.
                        if (request.IsBatch())
                        {
                            tmor.ResponseStatus = er.ToResponseStatus();

                            if (tmor.UpdateErrorResults == null)
                                tmor.UpdateErrorResults = new List<UpdateErrorResponse>();

                            tmor.UpdateErrorResults.Add(new UpdateErrorResponse
                            {
                                ErrorCode = er.GetType().Name,
                                Uri = (long)tmo.Uri,
                                Message = er.Message,
                                Name = tmo.Name,
                                NameExtra = tmo.NameStringExtra
                            });
                        }
                        else
                            throw er;

                        
                       

                    }


                }
                else
                {


                    // A missing object gives a message response when Validate is set, and throws
                    // otherwise.
                    if (request.Validate.HasValue && request.Validate.Value)
                    {

                        return new TrimMainObjectSearchResponse<T> { ResponseStatus =  new ResponseStatus {
                Message = _trimDatabaseManager.GetMessage(MessageIds.AppManagerNotFoundUri) } 
                };

                    }
                    throw new ArgumentException(_trimDatabaseManager.GetMessage(MessageIds.AppManagerNotFoundUri));

                }

            }

            return tmor;
        }

        

        

    }

    #endregion

    #region TrimSearch 

    /// <summary>
    /// Class that aggregates the SearchInformation based on the Request into trimObjectResponse for the return
    /// </summary>
    public partial class TrimSearch
    {
       
        private Database _database = null;
        protected ILog Log;


        private PropertyConverter _propertyConverter;
        private readonly IXVEVO.GARROLOR.Web.Configuration.WebClientSearching _config;


        public TrimSearch(Database database,PropertyConverter propertyConverter, IXVEVO.GARROLOR.Web.Configuration.WebClientSearching config)
        {

            _database = database;
            _propertyConverter = propertyConverter;
            _config = config;
            Log = LogManager.GetLogger(typeof(TrimSearch));
        }



        public TrimMainObjectSearchResponse<R> Search<R>(ITrimSearch request) where R : ServiceModel.TrimObject
        {

            return Search<R>(request, null);
        }


        // set an extra purpose
        // In Trim 9, the purposeObject got depricated as being uniquely identified by a Uri as the search is shared but the sortBy clauses may differ based on the purpose.
        bool setExtraPurpose(SDK.TrimMainObjectSearch search, int purpose, long? purposeExtra)
        {

            // Returns true only when a purpose was actually set here. When the purpose has no
            // extra object type, purposeExtra is passed on as a raw integer, which narrows a long.
            if (purposeExtra.HasValue)
            {
                ObjectDef trimObjDef = new ObjectDef(search.TrimType, _database);
                if (trimObjDef.ExtraPurposeObjectType(purpose) != SDK.BaseObjectTypes.None)
                {
                    SDK.TrimMainObject tmoPurpose = _database.FindTrimObjectByUri(trimObjDef.ExtraPurposeObjectType(purpose), purposeExtra.Value);
                    if (tmoPurpose != null)
                    {
                        search.SetPurpose(purpose, tmoPurpose);
                        return true;
                    }
                }
                else
                {
                    search.SetPurpose(purpose, (int)purposeExtra.Value);
                    return true;
                }
            }

            return false;

        }


        internal SearchCacheItem SearchCacheItem { get; set; }


        // main entry point
        public TrimMainObjectSearchResponse<R> Search<R>(ITrimSearch request, INameValueCollection query) where R : ServiceModel.TrimObject
        {
            try
            {

                return runSearch<R>(request, query);

            }
            finally
            {
                // The finally releases the cache item even when runSearch throws or returns early,
                // including on a blocked or unparseable search.
                if (SearchCacheItem != null)
                    SearchCacheItem.Release();
               
            }


        }




        private int pageSize;

        public SDK.TrimMainObjectSearch CreateSearch(TrimStreamSearch request, out int pageSize)
        {


            PostSearch postSearch = new PostSearch()
            {
                pageSize = request.pageSize,
                FromSearch = request.FromSearch,
                sortBy = request.sortBy,
                ApplyDefaults = request.ApplyDefaults,
                SetOptionsToDefault = request.SetOptionsToDefault,
                Filter = request.Filter,
                start = request.start,
                q = request.q,
                TrimType= request.TrimType
               
            };

            SDK.TrimMainObjectSearch search = createSearch(postSearch, null);

            // Hands back the page size resolved inside createSearch, which stores it on the
            // instance field rather than returning it.
            pageSize = this.pageSize;

            return search;
         }


        SDK.TrimMainObjectSearch createSearch(ITrimSearch request, INameValueCollection query)
        {
    

            SDK.TrimMainObjectSearch uriSearch = null;

            // pageSize is only resolved while it is still zero, so once a call on this instance
            // sets it, later calls keep that value. Zero in the request means the configured
            // default. For example, a request of 0 with a default of 50 gives 50.
            if (pageSize == 0)
            {
                if (request.pageSize == 0)
                {

                    pageSize = _config.PageSize;
                }
                else
                {
                    pageSize = request.pageSize;
                }


            }
            // The upper bound applies whether the value came from the request or from the
            // configuration. For example, a request of 5000 with a bound of 1000 gives 1000.
            if (pageSize > _config.MaxResultBound)
            {
                pageSize = _config.MaxResultBound;
            }



            if (request.FromSearch.HasValue && request.FromSearch.Value > 0)
            {
                // if it cant be a search Uri it must be a savedSearch. 
                uriSearch = new SDK.TrimMainObjectSearch(new SDK.SavedSearch(_database, (SDK.TrimURI)request.FromSearch.Value));
     

            }
            else
            {
                uriSearch = new SDK.TrimMainObjectSearch(_database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)request.TrimType);
            }

            uriSearch.UseHideCustomRecordTypesSystemOption = request.HideCustomRecordTypes || _config.HideCustomRecordTypes;

            uriSearch.PagingMode = true;

            if (request.sortBy != null)
            {
                uriSearch.SetSortString(string.Join(" ", request.sortBy));
            }


            // this is an annoying hack as somewhere we started to show item 0
            if (request.start > 1)
            {
                uriSearch.SkipCount = request.start - 1;
            }

            if (Log.IsDebugEnabled)
            {
        
                Log.DebugFormat("!before SetSearch:");


            }

            // parse the request and search object into the search object
            SDK.TrimParserException error = ModelToSDKconvert.ModelToSDKconvert.SetSearch(uriSearch, request, query, _config );

            // do we need to throw the exception.
            if (error.Bad)
            {
                throw new TrimParserException(error.Message);

            }

            return uriSearch;
        }


        TrimMainObjectSearchResponse<R> runSearch<R>(ITrimSearch request, INameValueCollection query) where R : ServiceModel.TrimObject
        {
            SDK.TrimMainObjectSearch uriSearch = null;
            TrimMainObjectSearchResponse<R> tmor = new TrimMainObjectSearchResponse<R>();


            bool isNewSearch = false;

            // populate the default search parameters and paging options. This methods does the search setup and starts the search! O_o

            if (_enumerator == null)
            {

                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat("Starting Search on thread: {0}", Thread.CurrentThread.ManagedThreadId);
                }


                isNewSearch = true;


                // A SipFile request is converted directly into one result without running a
                // search. The enumerator stays null, so the paging loop and the counts below are
                // skipped.
                if (request.TrimType == ServiceModel.BaseObjectTypes.SipFile)
                {

                    // need to be logged in externally to view the object
                    tmor.TotalResults = 1;
                    List<R> results = new List<R>();
                    results.Add((R)_propertyConverter.Convert(_database, request, new IXVEVO.GARROLOR.Service.PropertyBuilder(_database, request as IBaseMainObjectRequest), false, null));

                    tmor.Results = results;


                    // NB if mapped URI has an access roles then these wont be enforced.


                }
                else
                {
                    try
                    {

                        
                        // Parse the search request
                        if (Log.IsDebugEnabled)
                        {
                            Log.DebugFormat("!before SetSearch:");

                        }

                        uriSearch = createSearch(request, query);





                        // Now check if the search is neutered with a special "message" attached
                        string blockedMessage = "";
                        if (_config.PreventBlockedSearchMethod)
                        {
                            // A blocked clause returns an empty result with the message in
                            // SearchTitle rather than an error status.
                            if (HasBlockedSearchMethod(uriSearch, request, ref blockedMessage))
                            // Check if the client is locked down
                            {
                                tmor.SearchTitle = blockedMessage;
                                return tmor;
                            }

                        }






                    }
                    catch (TrimParserException tpe)
                    {

                        tmor.SearchTitle = tpe.Message;
                        return tmor;
                    }
                    catch (Exception ex)
                    {
                        tmor.ResponseStatus = new ResponseStatus
                        {
                            Message = ex.Message 
                        };
                        
                        return tmor;
                    }




                    // replace default search options
                    // TRSE8-8515 - Some options need to be set using special methods or they wont be respected properly when it comes
                    //        to searching. This could manifest itself in lost results in the search.
                    //
                    if (request.Options != null)
                    {
                        foreach (string optstr in request.Options)
                        {
                            PropertyIds settingOption;

                            // A trailing "-" turns the option off; any other text turns it on. For
                            // example, "Foo-" sets Foo to false. Strings that do not parse as a
                            // PropertyIds name are skipped without any error.
                            bool setting = !optstr.EndsWith("-");
                            if (Enum.TryParse(optstr.TrimEnd('-'), out settingOption))
                            {
                                PropertyValue pvOption = new PropertyValue(settingOption);
                                pvOption.SetValue(setting);
                                uriSearch.SetSearchOption(pvOption);

                                if (Log.IsDebugEnabled)
                                {
                                    Log.DebugFormat(@"set sort: {0}", pvOption);
                                }
                            }

                        }

                    }



                    // do we want to change the purpose
                    if ((request.purpose != null))
                    {

                        // Falls back to the plain purpose when there is no purposeExtra, or when
                        // its Uri matches no object of the extra purpose type.
                        if (!setExtraPurpose(uriSearch, (int)request.purpose, request.purposeExtra))
                            uriSearch.SetPurpose((int)request.purpose);
                    }


                    if (Log.IsDebugEnabled)
                    {
                        Log.DebugFormat("!before limit:");

                    }

                    // control the way the paging works in TRIM SDK. This is basically batchSize
                    uriSearch.OverrideBatchSize = pageSize;


                    if (Log.IsDebugEnabled)
                    {
                        Log.DebugFormat("!before HitHighlightString:");

                    }

                    tmor.HitHighlightString = uriSearch.HitHighlightString;
                    tmor.Results = new List<R>();
                    if (Log.IsDebugEnabled)
                    {

                        Log.DebugFormat("!before GetEnumerator:");


                    }
                    _enumerator = uriSearch.GetEnumerator() as TrimObjectListEnumerator;

                }

            }



            // we can get enumerator = null when requesting a sip file outside the trim context as we cant see the object.
            int i = 0;

            if (_enumerator != null)
            {

                if (!isNewSearch)
                {

                    if (Log.IsDebugEnabled)
                    {
                        Log.DebugFormat("!isNewSearch:");

                    }


                    // Counts the carried-over item against the page so a resumed page still holds
                    // at most pageSize results.
                    i++;
                    FillResponse<R>(request,uriSearch,tmor);
                }


                if (Log.IsDebugEnabled)
                {

                    Log.DebugFormat("Before loop.");

                }
                // On a resumed search the enumerator already sits on the item it stopped at, so
                // that item is emitted first and counted before the loop moves on; a new search
                // must call MoveNext before reading anything. The loop checks MoveNext before the
                // page limit, so when a page fills, the enumerator has already moved onto the next
                // item, and the next call emits it first.
                while (_enumerator.MoveNext() && i < pageSize)
                {
                    FillResponse<R>(request,uriSearch,tmor);

                    i++;
                }

                tmor.HasMoreItems = _enumerator.HasMore;

            }


            if (Log.IsDebugEnabled)
            {

                Log.DebugFormat("after loop.");




            }

            // these also details max etc
            if (request.IncludePropertyDefs)
            {
                List<ServiceModel.BaseObjectTypes> ListTypes = new List<ServiceModel.BaseObjectTypes>();
                ListTypes.Add(request.TrimType);
                tmor.PropertiesAndFields = _propertyConverter.PropList.getPropertiesAndFields(_database);
            }

            if (Log.IsDebugEnabled)
            {

                Log.DebugFormat("after IncludePropertyDefs.");


            }

            if (uriSearch != null)
            {


                // if we want the total or the results are empty
                if (!request.ResultsOnly.HasValue || (request.ResultsOnly.HasValue && !request.ResultsOnly.Value || tmor.Results.Count == 0))
                {
                    _fastCount = uriSearch.FastCount; // this is expensive, if the paging options set when the op was run, but we are not calling needing the count
                    _searchTitle = uriSearch.Title;     // title is also very expensive. Only do this when wanted "Test Search: 4: Basic Options" v "Test Search: 4"
                }

                if (Log.IsDebugEnabled)
                {

                    Log.DebugFormat("after request.ResultsOnly.HasValue .");


                }

                if (request.CountResults.HasValue)
                {

                    if (request.CountResults.Value)
                    {

                        _count = uriSearch.Count;
                        if (Log.IsDebugEnabled)
                        {

                            Log.DebugFormat("after request.CountResults.");


                        }
                    }
                }


                if (Log.IsDebugEnabled)
                {

                    Log.DebugFormat("before MinimumCount.");


                }
                // these details cost us almost no time to calculate at all.
                tmor.MinimumCount = uriSearch.MinimumCount;
                if (Log.IsDebugEnabled)
                {


                    Log.DebugFormat("before CountStringEx.");

                }

                tmor.CountStringEx = uriSearch.CountStringEx;

                if (Log.IsDebugEnabled)
                {

                    Log.DebugFormat("after count.");


                }
            }

            // assigning this everytime we run.
            tmor.TotalResults = _fastCount;
            tmor.SearchTitle = _searchTitle;
            tmor.Count = _count;

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Finished Search on thread");


            }



            return tmor;
        }



         bool HasBlockedSearchMethod(SDK.TrimMainObjectSearch uriSearch, ITrimSearch request, ref string message)
        {
            bool blocked = false;
            // if we have a blocked search method, then let's construct a message so that it appears after the record list
            foreach (TrimSearchStackItem clause in uriSearch.GetSearchAsStack())
            {
                if (clause.IsSearchClause)
                {
                    SearchClauseDef searchType = new SearchClauseDef(((TrimSearchClause)clause).ClauseId, _database);
                    if (searchType.IsBlocked((SDK.BaseObjectTypes)request.TrimType))
                    {
                        blocked = true;
                        message = TrimApplicationBase.GetMessage(MessageIds.BlockedSearch, searchType.Caption);

                        break;
                    }


                }
            }


            return blocked;


        }





        long _fastCount = 0;
        string _searchTitle = null;

        long _count = 0;
        string[] _savedSearchXml;

        TrimObjectListEnumerator _enumerator;

        string[] getSavedSearchXml<R>() where R : ServiceModel.TrimObject
        {


            return _savedSearchXml;

        }




    }
    #endregion 
}
#pragma warning restore 618
