/*
 * Imports records and locations through a BulkDataLoader from a JSON request, either on the
 * calling thread or by forwarding the raw JSON to a background service over HTTP. A foreground
 * call builds a helper, initialises the loader from the request's origin, starts a run whose
 * history uri identifies it, submits locations then records, processes accumulated data, ends the
 * run and answers with the origin history counts. A background call queues that same sequence on
 * the thread pool and returns as soon as the run's uri is known. Static state guarded by _locker
 * tracks background runs still in progress, the error that stopped each run and a cache of
 * reflected properties, and IsProcessing reads the first two.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using ServiceStack.Logging;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using BaseObjectTypes = IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes;
using Location = IXVEVO.GARROLOR.ServiceModel.Location;
using LocationType = IXVEVO.GARROLOR.ServiceModel.LocationType;
using Origin = IXVEVO.GARROLOR.SDK.Origin;
using OriginHistory = IXVEVO.GARROLOR.SDK.OriginHistory;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using Record = IXVEVO.GARROLOR.ServiceModel.Record;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;
using TrimDateTime = IXVEVO.GARROLOR.SDK.TrimDateTime;
using TrimMainObject = IXVEVO.GARROLOR.ServiceModel.TrimMainObject;
using Enum = System.Enum;
using PropertyFormats = IXVEVO.GARROLOR.SDK.PropertyFormats;


namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Each instance serves one run: initialiseLoader must succeed before startRun and doRun,
    /// because they use the _bulkLoader and _origin it sets.
    /// </summary>
    public class BulkLoaderHelper
    {


        #region Variables
        /*
          JSON
          {
              "Origin" :{"Name":"BulkTestOrigin"},
              "RecordsToImport":[
                  {"RecordType":{"Name":"Correspondence"},"Container":{"Number":{"Prefix":"","Number":"100"}},"Title":"My Test 456"}
              ]
          }
         */


        static readonly ILog _log = LogManager.GetLogger(typeof(BulkLoaderHelper));

        /// <summary>
        /// Maps a history uri to the message of the error that stopped its run. throwException and
        /// the background worker write entries, and nothing in this class removes them, so
        /// IsProcessing can still give a reason after the run has left _historyUris.
        /// </summary>
        static Dictionary<long, string> _history_errors = new Dictionary<long, string>();
        /// <summary>
        /// Holds the history uris of background runs that are still in progress. doRun,
        /// throwException and the background worker remove a run's uri when it finishes or fails.
        /// </summary>
        static List<long> _historyUris = new List<long>();
        /// <summary>
        /// Guards _historyUris, _history_errors and recordPropertyInfos, which are shared across
        /// threads because background runs execute on thread-pool threads while requests read their
        /// status.
        /// </summary>
        static object _locker = new object();

        /// <summary>
        /// Finds objects, converts values and supplies the current user for this instance's run.
        /// </summary>
        ITrimDatabaseManager _databaseManager;
        /// <summary>
        /// Set by initialiseLoader from the origin, or passed to the second constructor; every
        /// lookup, submit and run step goes through it.
        /// </summary>
        BulkDataLoader _bulkLoader;
        /// <summary>
        /// Set by initialiseLoader; submitRecord reads its ContainerCreation flag.
        /// </summary>
        Origin _origin;
        /// <summary>
        /// Carries a step's failure instead of an exception: the submit and set methods write it,
        /// and throwException checks it after each item or run step.
        /// </summary>
        string _errorMessage;
        /// <summary>
        /// Supplies the upload base path and auto-delete flag used when a record brings a document.
        /// </summary>
        ServiceDefaults _serviceDefaults;
        /// <summary>
        /// Temporary files opened for documents in this run; doRun disposes them once EndRun has
        /// succeeded.
        /// </summary>
        List<TempFile> _filestoImport;
        #endregion

        #region Static Methods
        /// <summary>
        /// Loads Data using the BulkDataLoader
        /// </summary>
        /// <param name="request">Data to load</param>
        /// <param name="databaseManager"></param>
        /// <returns></returns>
        public static BulkLoaderResponse LoadData(Stream requestStream, ITrimDatabaseManager databaseManager, ServiceDefaults serviceDefaults)
        {        
            _log.Debug("LoadData.");
            long historyUri = 0;
            string json;
            
            // The raw JSON is kept so the background path can forward it unchanged;
            // BulkLoaderSimple is used here only for its ProcessInBackground flag.
            var requestSimple = requestFromStream<BulkLoaderSimple>(requestStream, out json);

            _log.Debug("Start Processing");
            // Without ProcessInBackground the whole import runs on this request thread, and the
            // response describes the finished run.
            if (!requestSimple.ProcessInBackground)
            {
                // The full request is parsed from the saved text because requestFromStream has
                // already read the stream to its end.
                var request = json.FromJson<IXVEVO.GARROLOR.ServiceModel.BulkLoader>();

                var loader = new BulkLoaderHelper(databaseManager, serviceDefaults);
                // initialiseLoader returns false with _errorMessage set when the origin is missing
                // or not found or the loader fails to initialise, and that message becomes a 400
                // answer.
                if (loader.initialiseLoader(request))
                {
                    historyUri = loader.startRun(request);
                    // A foreground run is never added to _historyUris, so IsProcessing reports it
                    // as not processing even while doRun is working.
                    return loader.doRun(request, historyUri);       
                }

                throw new HttpError(HttpStatusCode.BadRequest,  loader._errorMessage);
            }
            else
            {
                _log.Debug("Process in background.");
                //Send Message to BackgroundService, pass through Credentials
                try
                {
                    // The background service is reached over HTTP on the port from
                    // serviceDefaults.BulkLoaderPort.
                    WebClient wcBackGroundService = getWebClient(serviceDefaults);
                    // The header passes the current user's LogsInAs value so the background
                    // service knows whom to act as.
                    wcBackGroundService.Headers.Add("userToImpersonate", databaseManager.GetCurrentUser().LogsInAs);
                    // The posted body is the caller's original JSON, and the service's answer is
                    // parsed as a BulkLoaderResponse.
                    return wcBackGroundService.UploadString("BulkLoader", json).FromJson<BulkLoaderResponse>();
                }
                catch (HttpError)
                {
                    // An HttpError already carries a status and message, so it is rethrown as is
                    // rather than wrapped by the general catch below.
                    throw;
                }
                catch (WebException ex) when (ex.GetStatus() != null)
                {
                    // An error answer of the background service keeps its status and message.
                    throw new HttpError(ex.GetStatus().Value, JsonObject.Parse(ex.GetResponseBody()).Get<ResponseStatus>("ResponseStatus").Message);
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a refused connection, becomes an HttpError
                    // carrying the exception's message.
                    throw new HttpError(string.Format("Unable to connect to the bulk loader service. {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Relative paths such as "BulkLoader" resolve against a local base address built from
        /// BulkLoaderPort.
        /// </summary>
        private static WebClient getWebClient(ServiceDefaults serviceDefaults)
        {
            return new WebClient {
                BaseAddress = string.Format("http://localhost:{0}", serviceDefaults.BulkLoaderPort)
            };
        }

        /// <summary>
        /// Load Data in the background
        /// </summary>
        /// <param name="request"></param>
        /// <param name="databaseManager"></param>
        /// <returns></returns>
        public static BulkLoaderResponse LoadDataInBackground(Stream requestStream, ITrimDatabaseManager databaseManager, ServiceDefaults serviceDefaults)
        {
            _log.InfoFormat("Starting Bulk Loader.");

            // The request is read straight into the full model; no background flag is checked on
            // this path.
            IXVEVO.GARROLOR.ServiceModel.BulkLoader request = requestFromStream<IXVEVO.GARROLOR.ServiceModel.BulkLoader>(requestStream);

            // historyUri and startError are captured by the worker closure; the worker writes them
            // and this thread polls them, so they carry the run's uri or its start failure back to
            // the caller.
            var historyUri = 0l;
            string startError = null;
            int recCount = 0;
            int locCount = 0;
            // These counts serve only the log lines; a null list counts as zero.
            if (request.RecordsToImport != null)
                recCount = request.RecordsToImport.Count;
            if (request.LocationsToImport != null)
                locCount = request.LocationsToImport.Count;
            _log.InfoFormat("Starting import of {0} records and {1} locations", recCount, locCount);
            System.Threading.ThreadPool.QueueUserWorkItem(stateInfo => {
				// The worker uses a manager from Spawn rather than the caller's, and the finally
				// block disposes its database whatever the outcome.
				var dbman = databaseManager.Spawn();
                try
                {
                    var loader = new BulkLoaderHelper(dbman, serviceDefaults);
                    if (loader.initialiseLoader(request))
                    {
                        var uri = loader.startRun(request);
                        // The run is in progress before the caller can see its uri.
                        lock (_locker) _historyUris.Add(uri);
                        // Setting historyUri ends the wait loop, so the caller gets its response
                        // while doRun goes on importing on this thread.
                        historyUri = uri;
                        // The returned response is dropped; the run's status is then available
                        // through IsProcessing and its origin history.
                        loader.doRun(request, historyUri);
                        _log.InfoFormat("Completed import of {0} records and {1} locations", recCount, locCount);
                    }
                    else
                        startError = loader._errorMessage;
                }
                catch (HttpError)
                {
                }
                catch (Exception ex)
                {
                    // An HttpError comes from throwException inside doRun, which has already
                    // logged, removed the uri and recorded the message, so only other exceptions
                    // reach here. startError ends the wait with a 400 only when no uri was
                    // published yet.
                    startError = ex.Message;
                    _log.Error(ex.Message, ex);
                    // A run that had started is no longer in progress, and its status gives the reason.
                    removeHistoryUri(historyUri);
                    if (historyUri != 0)
                        lock (_locker) _history_errors[historyUri] = ex.Message;
                }
                finally 
				{
					dbman.DisposeDatabase();
				}
            });

            // This spins until the worker sets historyUri in its closure, or fails to start the
            // run, whose message then answers the request as the foreground run does.
            while (historyUri == 0 && startError == null)
            {
                // Polls every 100 ms, with no upper bound on the wait.
                Thread.Sleep(100);
            }
            if (historyUri == 0)
                throw new HttpError(HttpStatusCode.BadRequest, startError);

            // The response uses the caller's database manager and reads the origin history as
            // stored at this moment, so its counts reflect only what the run has done so far.
            return makeResponse(historyUri, databaseManager);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Used by the request paths; the loader itself is created later by initialiseLoader.
        /// </summary>
        public BulkLoaderHelper(ITrimDatabaseManager databaseManager, ServiceDefaults serviceDefaults)
        {
            _databaseManager = databaseManager;
            _serviceDefaults = serviceDefaults;
        }

        /// <summary>
        /// This form leaves _origin and _serviceDefaults null, which submitRecord reads; it suits
        /// calls such as ConvertToPropertyList and LocationExists that need only the loader and
        /// database manager.
        /// </summary>
        public BulkLoaderHelper(ITrimDatabaseManager databaseManager, BulkDataLoader bulkLoader)
        {
            _databaseManager = databaseManager;
            _bulkLoader = bulkLoader;
        }
        #endregion

        
        /// <summary>
        /// Calls the background service to see if the history is being processed by the background
        /// </summary>
        /// <param name="historyUri"></param>
        /// <returns></returns>
        public static BooleanWithReason RequestIsProcessing(long historyUri)
        {
            // Queries the background service's BulkLoader endpoint for the uri and parses its
            // answer; ServiceDefaults.Instance supplies the port because no defaults are passed
            // in.
            WebClient wc = getWebClient(ServiceDefaults.Instance);
            return wc.DownloadString(string.Format("BulkLoader?historyUri={0}", historyUri)).FromJson<BooleanWithReason>();
        }

        /// <summary>
        /// Value is true only while a background run's uri is in _historyUris, and Reason holds any
        /// recorded error even after the run has gone. For example, a run with uri 42 that failed
        /// at EndRun gives Value false and Reason set to the loader's message.
        /// </summary>
        public static BooleanWithReason IsProcessing(long historyUri)
        {
            lock (_locker)
            {
                var r = new BooleanWithReason();
                r.Value = _historyUris.Contains(historyUri);

                if (_history_errors.ContainsKey(historyUri))
                    r.Reason = _history_errors[historyUri];

                return r;
            }
        }

        long startRun(IXVEVO.GARROLOR.ServiceModel.BulkLoader request)
        {
            long historyUri;
            // The working folder is passed only when one is given; an empty or whitespace folder
            // counts as none. The returned uri keys all status state for the run.
            if (!string.IsNullOrWhiteSpace(request.WorkingFolder))
                historyUri = _bulkLoader.StartRun(request.NameOfActualSourceData, request.WorkingFolder);
            else
                historyUri = _bulkLoader.StartRun(request.NameOfActualSourceData);
            return historyUri;
        }

        /// <summary>
        /// Does nothing while _errorMessage is empty, so doRun calls it after every step. Otherwise
        /// msg is a format string whose {0} receives the message, and the run is taken off the
        /// in-progress list and its error recorded before the 400 is thrown, so IsProcessing then
        /// sees a finished run with a reason.
        /// </summary>
        void throwException(long historyUri, string msg)
        {
            //Throw Exceptions
            if (!string.IsNullOrWhiteSpace(_errorMessage))
            {
                _log.Error(string.Format(msg, _errorMessage));
                removeHistoryUri(historyUri);

                lock (_locker) _history_errors[historyUri] = _errorMessage;
                throw new HttpError(HttpStatusCode.BadRequest, _errorMessage);
            }
        }

        /// <summary>
        /// The actual processing for the history uri
        /// </summary>
        /// <param name="request"></param>
        /// <param name="historyUri"></param>
        /// <returns></returns>
        BulkLoaderResponse doRun(IXVEVO.GARROLOR.ServiceModel.BulkLoader request, long historyUri)
        {
            _log.Debug("doRun.");
            // Reset per run; each record with a FilePath adds its temp file here.
            _filestoImport = new List<TempFile>();
            //Locations first
            if (request.LocationsToImport != null)
            {
                // A location that tryFindLocation already resolves is skipped, not updated; only
                // unmatched ones are submitted.
                foreach (var location in request.LocationsToImport)
                {
                    // Cleared per item so the check after this item sees only this item's failure.
                    _errorMessage = null;
                    if (!LocationExists(location))
                    {
                        submitLocation(location, request);

                        // The first location that fails stops the whole run with a 400, and later
                        // locations and all records are not tried.
                        throwException(historyUri, "Error importing location. {0}");
                    }
                }
            }

            if (request.RecordsToImport != null)
            {
                foreach (var record in request.RecordsToImport)
                {
                    _errorMessage = null;
                    _log.Debug("Importing record.");
                    // Records, unlike locations, are submitted with no existence check.
                    submitRecord(record, request);

                    throwException(historyUri, "Error importing Record. {0}");
                }
            }

            //Process Accumulated Data/end run
            _bulkLoader.ProcessAccumulatedData();
            // The outcome of ProcessAccumulatedData is read from the loader's ErrorMessage and
            // copied so throwException can act on it.
            _errorMessage = _bulkLoader.ErrorMessage;
            throwException(historyUri, "ProcessAccumulatedData error.{0}");

            _bulkLoader.EndRun();
            _errorMessage = _bulkLoader.ErrorMessage;
            throwException(historyUri, "EndRun error. {0}");

            // Remove any imported changed related files
            foreach (var file in _filestoImport)
            {
                // Documents are disposed only here, after the run has ended without error.
                file.Dispose();
            }


            // Only background runs are in the list, so for a foreground run this changes nothing.
            removeHistoryUri(historyUri);

            return makeResponse(historyUri, _databaseManager);
        }

        private static void removeHistoryUri(long historyUri)
        {
            // Called with 0 or a uri that is not listed, it leaves the list unchanged.
            _log.DebugFormat("Remove history {0}", historyUri);
            //Remove from current status
            lock (_locker)
            {
                if (_historyUris.Contains(historyUri))
                {
                    _historyUris.Remove(historyUri);
                }
            }
        }

        private static BulkLoaderResponse makeResponse(long historyUri, ITrimDatabaseManager dbManager)
        {
            // Reads the stored origin history for the run; without it no response can be built, so
            // an ApplicationException is thrown.
            var origHistory = dbManager.FindTrimObjectByUri(BaseObjectTypes.OriginHistory, historyUri) as OriginHistory;
            if (origHistory == null)
                throw new ApplicationException("Unable to find Origin History.");

            var response = new BulkLoaderResponse();
            response.History = new IXVEVO.GARROLOR.ServiceModel.OriginHistory
            {
                Name = origHistory.Name,
                Uri = historyUri,
                Origin = new OriginRef { Uri = (long)origHistory.Origin.Uri },
                RecordsCreated = origHistory.RecordsCreated,
                RecordsInError = origHistory.RecordsInError,
                RecordsUpdated = origHistory.RecordsUpdated,
                LocationsCreated = origHistory.LocationsCreated,
                LocationsInError = origHistory.LocationsInError,
                OriginLocationUsed = origHistory.OriginLocationUsed,
                DateRun = new IXVEVO.GARROLOR.ServiceModel.TrimDateTime { DateTime = dbManager.ToUtc(origHistory.DateRun) },
            };
            return response;
        }

        /// <summary>
        /// Find a location based on the property id value
        /// </summary>
        /// <param name="bulkLoader"></param>
        /// <param name="pid"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        private long findLocation(BulkDataLoader bulkLoader, PropertyIds pid, string val)
        {
            // The text is wrapped in a PropertyValue of the given property id so the loader can
            // search on that property; callers treat a result of 0 as not found.
            PropertyValue srcPropVal = new PropertyValue(pid);
            srcPropVal.SetValueFromString(val);

            return bulkLoader.FindLocation(srcPropVal);
        }

        /// <summary>
        /// Need to handle Bulk Loader Objects
        /// Quicker first time around when things don't need to be moved around AND are already on the server with a URI
        /// </summary>
        /// <param name="pdef"></param>
        /// <param name="rawValue"></param>
        /// <param name="converted"></param>
        /// <returns></returns>
        private bool tryGetFromBulkLoader(PropertyDef pdef, PropertyInfo propertyInfo, TrimMainObject request, BulkDataLoader bulkLoader, out object converted)
        {
            converted = null;
            long bulkURI = 0;
            var uriValueTrimRef = "";
            // With no loader, or a property that is not a reference to a record or location, this
            // returns false without a lookup and ConvertToPropertyList falls back to
            // GetPropertyValue.
            if (bulkLoader != null)
            {                
                if (pdef.Format == PropertyFormats.TrimRef
                    && (pdef.ObjectType == IXVEVO.GARROLOR.SDK.BaseObjectTypes.Record ||
                        pdef.ObjectType == IXVEVO.GARROLOR.SDK.BaseObjectTypes.Location))
                {
                    var rawValue = request.GetPropertyOrField(propertyInfo);
                    // A RecordRef uses its Uri, else its Number through FindRecord; for example
                    // Number "100" with Uri 0 becomes the uri FindRecord returns for "100".
                    if (rawValue is RecordRef)
                    {
                        bulkURI = (rawValue as RecordRef).Uri;
                        if (bulkURI == 0)
                        {
                            // The object is a Record AND has no URI, need to attempt a lookup on the number
                            uriValueTrimRef = (rawValue as RecordRef).Number;
                            if (!string.IsNullOrWhiteSpace(uriValueTrimRef))
                                bulkURI = bulkLoader.FindRecord(uriValueTrimRef);
                        }
                        if (bulkURI > 0)
                        {
                            converted = bulkURI;
                            return true;
                        }
                    }
                    // A LocationRef is tried by Uri, then SortName as Name, IdNumber as
                    // LongNumber, EmailAddress as Email and last person details, each only while
                    // the result is still 0; uriValueTrimRef keeps the last key tried for the
                    // error message.
                    if (rawValue is LocationRef)
                    {
                        var lr = rawValue as LocationRef;

                        bulkURI = lr.Uri;
                        if (bulkURI == 0 && lr.SortName != null)
                        {
                            uriValueTrimRef = lr.SortName;
                            bulkURI = findLocation(bulkLoader, PropertyIds.Name, lr.SortName);
                        }

                        if (bulkURI == 0 && lr.IdNumber != null)
                        {
                            uriValueTrimRef = lr.IdNumber;
                            bulkURI = findLocation(bulkLoader, PropertyIds.LongNumber, lr.IdNumber);
                        }

                        if (bulkURI == 0 && lr.EmailAddress != null)
                        {
                            uriValueTrimRef = lr.EmailAddress;
                            bulkURI = findLocation(bulkLoader, PropertyIds.Email, lr.EmailAddress);
                        }

                        if (bulkURI == 0)
                        {
                            // For the message the non-blank name parts are joined, so Surname "A",
                            // GivenNames "B" and no Initials give "A, B".
                            uriValueTrimRef = string.Join(", ", new[] { lr.Surname, lr.GivenNames, lr.Initials }.Where(n=>!string.IsNullOrWhiteSpace(n)).ToArray());

                            object tDt = null;
                            // Without a date of birth an empty TrimDateTime is passed to
                            // FindPerson.
                            if (lr.DateOfBirth != null)
                                _databaseManager.ToSDKFormat(lr.DateOfBirth, out tDt);

                            bulkURI = bulkLoader.FindPerson(lr.Surname, lr.GivenNames, lr.Initials,
                                tDt == null ? new TrimDateTime() : (TrimDateTime)tDt);
                        }
                        if (bulkURI > 0)
                        {
                            converted = bulkURI;
                            return true;
                        }
                    }
                    // A reference that cannot be resolved aborts the conversion with an exception,
                    // which setProperties turns into _errorMessage; a null value falls through and
                    // returns false.
                    if (rawValue != null)
                        throw new ApplicationException(string.Format("Unable to find {0} ({1})", pdef.ObjectType, uriValueTrimRef));
                }
            }

            return false;
        }

        bool tryFindLocation(object rawValue, out object converted)
        {
            converted = null;
            long bulkURI = 0;
            // Same lookup order as the LocationRef branch of tryGetFromBulkLoader, but on
            // _bulkLoader and returning false rather than throwing when nothing matches.
            if (rawValue is LocationRef)
            {
                var lr = rawValue as LocationRef;

                bulkURI = lr.Uri;
                if (bulkURI == 0 && lr.SortName != null)
                {
                    bulkURI = findLocation(_bulkLoader, PropertyIds.Name, lr.SortName);
                }

                if (bulkURI == 0 && lr.IdNumber != null)
                {
                    bulkURI = findLocation(_bulkLoader, PropertyIds.LongNumber, lr.IdNumber);
                }

                if (bulkURI == 0 && lr.EmailAddress != null)
                {
                    bulkURI = findLocation(_bulkLoader, PropertyIds.Email, lr.EmailAddress);
                }

                if (bulkURI == 0)
                {
                    object tDt = null;
                    if (lr.DateOfBirth != null)
                        _databaseManager.ToSDKFormat(lr.DateOfBirth, out tDt);

                    bulkURI = _bulkLoader.FindPerson(lr.Surname, lr.GivenNames, lr.Initials,
                        tDt == null ? new TrimDateTime() : (TrimDateTime)tDt);
                }
                if (bulkURI > 0)
                {
                    converted = bulkURI;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if a location already exists in the database
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public bool LocationExists(Location location)
        {
            // ConvertTo copies members with matching names onto a LocationRef, so a match by uri,
            // name, id number, email or person details counts as existing.
            var lr = location.ConvertTo<LocationRef>();
            object converted;
            return tryFindLocation(lr, out converted);
        }

        /// <summary>
        /// Tries to make a property def from a string
        /// </summary>
        /// <param name="trimType"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyDef"></param>
        /// <returns></returns>
        public bool TryMakeWriteablePropertyDef(string trimType, string propertyName, out PropertyDef propertyDef)
        {
            propertyDef = null;
            // Maps the property name to an id within the given object type; Unknown and Uri are
            // rejected before any definition is made.
            var def = propertyName.ToPropertyId(trimType);
            switch (def)
            {
                case PropertyIds.Unknown:
                case PropertyIds.Uri:
                    return false;
            }
            propertyDef = _databaseManager.MakePropertyDef(def);

            // propertyDef is set even when this returns false, and true means the property is
            // writable.
            return !propertyDef.IsReadOnly;
        }

        /// <summary>
        /// Handles getting the IDs of the properties to import. Skips ones we have explicity decided not too!
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        IEnumerable<PropertyIds> getPropertiesToImport(TrimMainObject request)
        {
            // Candidates are the keys of the request's string dictionary; keys that are not
            // PropertyIds names are skipped and Action is never returned. The dictionary is built
            // only when the caller starts enumerating.
            Dictionary<string, string> kvp = request.ToStringDictionary();
            foreach (var key in kvp.Keys)
            {
                PropertyIds id;
                if (Enum.TryParse(key, out id) && id != PropertyIds.Action)
                    yield return id;
            }
        }

        /// <summary>
        /// This static cache is keyed by the type of object and PropertyIds, so each type keeps
        /// its own PropertyInfo for an id, and it is read and filled under _locker.
        /// </summary>
        static Dictionary<Tuple<System.Type, PropertyIds>, PropertyInfo> recordPropertyInfos = new Dictionary<Tuple<System.Type, PropertyIds>, PropertyInfo>();
        PropertyInfo getProperty(TrimMainObject request, PropertyIds pid)
        {
            // The key includes the object's type because the same id maps to a different
            // PropertyInfo on records and locations.
            var key = Tuple.Create(request.GetType(), pid);
            lock (_locker)
            {
                // The check and Add stay under the lock because Dictionary.Add throws if two
                // threads add the same key.
                if (!recordPropertyInfos.ContainsKey(key))
                {
                    // Picks the serialisable property whose DataMember name equals the id's name,
                    // so Title finds the member serialised as "Title"; First throws when none
                    // matches.
                    recordPropertyInfos.Add(key, request.GetType().GetSerializableProperties().First(pp =>
                        (pp.GetCustomAttribute(typeof(DataMemberAttribute)) as DataMemberAttribute).Name == pid.ToString()));
                }
                return recordPropertyInfos[key];
            }
        }

        public PropertyOrFieldValueList ConvertToPropertyList(TrimMainObject request, IXVEVO.GARROLOR.SDK.TrimMainObject trimMainObject,  BulkDataLoader bulkLoader=null, IEnumerable<PropertyIds> propertyIds=null)
        {
            _log.Debug("Start ConvertToPropertyList.");
            PropertyOrFieldValueList propertyList = new PropertyOrFieldValueList();
            // Null or empty means every property present on the request; Count() enumerates the
            // sequence once just to test this.
            if (propertyIds == null || propertyIds.Count() == 0)
                propertyIds = getPropertiesToImport(request);

            foreach (var pid in propertyIds)
            {
                if (pid == PropertyIds.ActionDateTime) continue;  // This needs to come from Audit documents
                var propertyInfo = getProperty(request, pid);
                PropertyDef pdef = null;

                // A member whose value is null adds nothing to the list.
                if (propertyInfo.GetValue(request, null) == null) continue;

                // The definition comes from the C# property name within the object's own type, and
                // read-only properties are left out.
                if (TryMakeWriteablePropertyDef(request.TrimType.ToString(), propertyInfo.Name, out pdef))
                {
                    PropertyOrFieldValue p = new PropertyOrFieldValue(pdef.Id);

                    object converted;

                    // References resolve through the loader first; every other value is converted
                    // by the database manager.
                    if (!tryGetFromBulkLoader(pdef, propertyInfo, request, bulkLoader, out converted))
                    {
                        converted = _databaseManager.GetPropertyValue(request, propertyInfo);
                    }

                    // A conversion that yields null adds nothing.
                    if (converted != null)
                    {
                        p.SetValue(converted);
                        propertyList.Add(p);
                    }

                }
            }
            _log.Debug("End ConvertToPropertyList.");

            // Writable fields are appended after the properties; the callback turns each field
            // definition and value into one more list entry.
            _databaseManager.SetWritableFields(request, trimMainObject, (key, fieldDef, val) =>
                {
                    PropertyOrFieldValue p = new PropertyOrFieldValue(fieldDef);
                    p.SetValue(val);
                    propertyList.Add(p);
                });

            _log.Debug("End ConvertToPropertyList (Fields).");

            return propertyList;
        }

        /// <summary>
        /// Calls the actual bulk loader to submit the location
        /// </summary>
        /// <param name="locationToImport"></param>
        /// <param name="request"></param>
        private void submitLocation(Location locationToImport, IXVEVO.GARROLOR.ServiceModel.BulkLoader request)
        {
            try
            {
                // Creating a location requires a type; without one the error is set and nothing is
                // created.
                if (locationToImport.TypeOfLocation == null || locationToImport.TypeOfLocation.Value == LocationType.NotSet)
                {
                    _errorMessage = "Location Type must be set when creating a new Location";
                    return;
                }
                // Bulk Loader creates a new location with this type
                var newLoc = _bulkLoader.NewLocation((IXVEVO.GARROLOR.SDK.LocationType)locationToImport.TypeOfLocation.Value.Value);
                if (newLoc == null)
                {
                    _errorMessage = _bulkLoader.ErrorMessage;
                    return;
                }

                // The location is submitted only when every property was set; otherwise
                // setProperties has already set _errorMessage.
                if (setProperties(locationToImport, newLoc))
                {
                    var locUri = _bulkLoader.SubmitLocation(newLoc);
                    // A returned uri of 0 means the submit failed, with the reason in the loader's
                    // ErrorMessage.
                    if (locUri == 0)
                        _errorMessage = _bulkLoader.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                // Exceptions become _errorMessage rather than escaping, so doRun reports them
                // through throwException like any other failure.
                _errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Calls the actual bulk loader to submit the record
        /// </summary>
        /// <param name="recordToImport"></param>
        /// <param name="request"></param>
        private void submitRecord(Record recordToImport, IXVEVO.GARROLOR.ServiceModel.BulkLoader request)
        {
            _log.Debug("Start submitRecord");
            TempFile tempFile = null;

            try
            {
                IXVEVO.GARROLOR.SDK.Record newRec;

                if (recordToImport.RecordType != null)
                {
                    // With a RecordType reference the type object is found first; otherwise the
                    // loader creates a record with no type given.
                    var recType = _databaseManager.FindTrimObject(recordToImport.RecordType) as RecordType;
                    newRec = _bulkLoader.NewRecord(recType);
                }
                else
                {
                    newRec = _bulkLoader.NewRecord();
                }
                _log.Debug("After NewRecord.");
                if (newRec == null)
                {
                    if (!string.IsNullOrEmpty(_bulkLoader.ErrorMessage))
                        _errorMessage = _bulkLoader.ErrorMessage;
                    else
                        _errorMessage = "Unknown error creating new Record.";
                    return;
                }

                // Add Document
                if (recordToImport.FilePath != null)
                {
                    // The uploaded file is resolved under UploadBasePath for the current user,
                    // with the auto-delete setting passed on.
                    tempFile = new TempFile(recordToImport.FilePath, _serviceDefaults.AutoDeleteFileUploads,
                        _serviceDefaults.UploadBasePath, _databaseManager.GetCurrentUser());
                    // Tracked so doRun can dispose it after the run ends.
                    _filestoImport.Add(tempFile);

                    var doc = new InputDocument(tempFile.Path);
                    if (!string.IsNullOrEmpty(recordToImport.CheckinAs))
                        doc.CheckinAs = recordToImport.CheckinAs;
                    if (!_bulkLoader.SetDocument(newRec, doc, request.CopyStyle))
                    {
                        _errorMessage = _bulkLoader.ErrorMessage;
                        return;
                    }
                    // Cleared after the document is attached, so the request object no longer
                    // carries the path into setProperties.
                    recordToImport.FilePath = null;
                }


                if (_origin.ContainerCreation)
                {
                    // When the origin creates containers, any container in the request is dropped
                    // before properties are set.
                    recordToImport.Container = null;
                }

                // Get Properties
                _log.Debug("Before setProperties");
                PropertyIds[] properties = null;
                if (request.PropertyIds != null)
                {
                    // Explicit ids in the request limit which properties are set; null means every
                    // property present.
                    properties = request.PropertyIds.Select(pid => (PropertyIds)pid).ToArray();
                }

                if (setProperties(recordToImport, newRec, properties))
                {
                    _log.Debug("_bulkLoader.SubmitRecord");
                    // A returned uri of 0 means the submit failed.
                    if (_bulkLoader.SubmitRecord(newRec) == 0)
                        _errorMessage = _bulkLoader.ErrorMessage;

                }


                _log.Debug("End submitRecord");
            }
            catch (Exception ex)
            {
                _errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Returns true only when the loader accepted every value; on false, _errorMessage holds
        /// the reason from conversion or from the loader.
        /// </summary>
        bool setProperties(TrimMainObject objectToImport, IXVEVO.GARROLOR.SDK.TrimMainObject recordOrLocation, PropertyIds[] properties=null)
        {
            try
            {
                // Set Properties
                var propertyOrFieldValues = ConvertToPropertyList(objectToImport, recordOrLocation, _bulkLoader, properties);
                _log.Debug("_bulkLoader.SetProperties");
                if (!_bulkLoader.SetProperties(recordOrLocation, propertyOrFieldValues))
                {
                    _errorMessage = _bulkLoader.ErrorMessage;
                }
                else
                {
                    _log.Debug("End _bulkLoader.SetProperties");
                    return true;
                }
            }
            catch (Exception ex)
            {
                _errorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Initialises the bulk loader from the passed request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        bool initialiseLoader(IXVEVO.GARROLOR.ServiceModel.BulkLoader request)
        {
            bool result = false;
            //Access the Origin
            if (request.Origin == null || request.Origin.Uri == 0)
            {
                _errorMessage = "Origin not sent.";
                return result;
            }

            _origin =
                _databaseManager.FindTrimObjectByUri(BaseObjectTypes.Origin, request.Origin.Uri) as
                    IXVEVO.GARROLOR.SDK.Origin;
            if (_origin == null)
            {
                _errorMessage = string.Format("Origin {0} not found.", request.Origin.Uri);
            }

            // _errorMessage is still empty here only when the origin was found, because nothing
            // else sets it before this point.
            if (string.IsNullOrWhiteSpace(_errorMessage))
            {
                _bulkLoader = new BulkDataLoader(_origin);

                //Initialise the Loader
                result = _bulkLoader.Initialise(true, true, true);

                if (!result)
                {
                    _errorMessage = _bulkLoader.ErrorMessage;
                }

                // Set the options
                _bulkLoader.UseBulkLoaderRecordNumbering = request.UseBulkLoaderRecordNumbering;
                _bulkLoader.CreateContactsFromEmailRecipients = request.CreateContactsFromEmailRecipients;
                _bulkLoader.CreateContactsOnlyForExistingLocations = request.CreateContactsOnlyForExistingLocations;
                _bulkLoader.CreateContentIndexEvents = request.CreateContentIndexEvents;
                _bulkLoader.CreateWordIndexEvents = request.CreateWordIndexEvents;
                _bulkLoader.DoWordIndexing = request.DoWordIndexing;
                _bulkLoader.ExtractMetadataFromContent = request.ExtractMetadataFromContent;
                _bulkLoader.SQLCheckConstraints = request.SQLCheckConstraints;
                _bulkLoader.SQLServerTableLock = request.SQLServerTableLock;
                _bulkLoader.StreamDataToWorkgroup = request.StreamDataToWorkgroup;
                _bulkLoader.UseOracleDirectPathLoad = request.UseOracleDirectPathLoad;
                _bulkLoader.AutoCommitLocations = request.AutoCommitLocations;
            }
            return result;
        }


        /// <summary>
        /// Gets Request from Stream
        /// </summary>
        static T requestFromStream<T>(Stream stream)
        {
            string json;
            // The text is discarded for callers that need only the object.
            return requestFromStream<T>(stream, out json);
        }

        static T requestFromStream<T>(Stream stream, out string json)
        {
            // Disposing the reader also closes the request stream, so it can be read only once.
            using (var sr = new StreamReader(stream))
            {
                // Pass the original JSON through to the BackGroundService
                json = sr.ReadToEnd();
                return json.FromJson<T>();
            }
        }
    }
}
