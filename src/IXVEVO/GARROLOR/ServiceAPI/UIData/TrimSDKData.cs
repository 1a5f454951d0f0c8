using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.Service.UI;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;
using System.IO;
using ServiceStack;
using System.IO.Compression;

namespace IXVEVO.GARROLOR.ServiceAPI.UIData
{ 
    /// <summary>
    /// This class implements the ITrimServiceUI for the TrimService native client.
    /// We implement this interface. This means that direct calls to methods are possible
    /// if the WebClient is deployed in the same place as the TrimService.
    /// 
    /// To ensure my knowledge of the required implementation methods then I inherit
    /// a base implementation that uses the interface.
    /// </summary>
    public class TrimSDKData : TrimDataBase
    { 
        /// <summary>
        /// mutex lock object
        /// </summary>
        static object _databaseLock = new object();

        /// <summary>
        /// Load all the types and classes required as soon as the TrimSDKData class is referenced.
        /// </summary>
        static TrimSDKData()
        {   
            // Static constructor, so this runs once per AppDomain before any instance is built.
            // ServiceDefaults.Instance is set before the host is created and initialised, so host
            // startup can read it.
            MyAppHost host;
            // first initialize the serviceDefaults singleton
            ServiceDefaults.Instance = new ServiceDefaults();
            // also load the types in the assembly related to the host
            host = new MyAppHost ();
            host.Init();
        }

        //////////////////////////////////////////////////////
        //
        // I like auto disposing things
        //
        
        bool _disposed = false;

        /// <summary>
        /// Implement IDisposable.
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public override void Dispose()
        {   Dispose(true);
            // Dispose(bool) never frees unmanaged state on the finalizer path, so finalization can
            // be suppressed here.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the 
        /// runtime from inside the finalizer and you should not reference 
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if(!_disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if(disposing)
                {
                    // Dispose managed resources. First check to see if they are null, and if not then
                    // lock them while doing the dispose, working on WebClient, it is likely during callbacks
                    // that disposing is called
                    if(db != null) lock(_databaseLock) db.Dispose();
                    // Indicate disposal has taken place
                    _disposed = true;
                }
            }
        }


        /////////////////////////////////////////

        /// <summary>
        /// Return the full path to the native binaries location (where things like TrimErrors.xml live).
        /// </summary>
        public override string NativeBinariesPath
        {
            // Does not take _databaseLock or touch the connection, so it is usable before any
            // connect.
            get { return SDK.TrimApplication.BinaryPath; }
        }

        /// <summary>
        /// Standrd database object that is the SDK
        /// We use a subclass here to get a slight ability to force the disposal of it.
        /// </summary>
        DB db;

        /// <summary>
        /// Our database manager.
        /// </summary>
        TrimDatabaseManager _databaseManager;

        /// <summary>
        /// No params ctor
        /// </summary>
        public TrimSDKData() : this(null)
        {

        }

        /// <summary>
        /// A null database makes DB share (creating it first) the SDK database its owning wrappers
        /// own. A supplied database is wrapped but never disposed by DB, because only the
        /// parameterless DB constructor sets disposeThis.
        /// </summary>
        public TrimSDKData(SDK.Database database)
        {   
            if (database == null) // WebClient doesn't set a static db object
            {   db = new DB();
            } else
            {   // native clients (e.g. Explorer) will specify their own connection
                // DB keeps the connection in a static field, so this replaces the database used by
                // every existing TrimSDKData instance as well.
                db = new DB(database);
            }
            
            // install a config factory
            ConfigManager.ConfigFactory = new ClientConfigFactory();
           
            // to help with identification of the native client connection
            _databaseManager = new TrimDatabaseManager(db.get());

            // db.get() above has already connected, or thrown, before loaded() runs.
            loaded();
        }

        /// <summary>
        /// Return .Net type for T<T>.
        /// Reflection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        Type getMainObjectType<T>() where T : ITrimMainObjectSearchResponse
        { 
            // T must derive directly from a generic base whose first type argument is the main
            // object type. A non-generic base yields an empty array and First() throws
            // InvalidOperationException.
            return typeof(T).BaseType.GenericTypeArguments.First();
        }

        /// <summary>
        /// Save the changes from the client.
        /// This can now also be a new object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        protected override SearchResponse SaveFromDataEntryForm<T>(TrimMainObject request)
        {
            // work out which type of service to call
            Type updaterType = typeof(TrimObjectUpdater<>).MakeGenericType(getMainObjectType<T>()); 

            // Creates a throwaway instance only to read its TrimType, so the type needs a public
            // parameterless constructor.
            TrimMainObject trimObj = Activator.CreateInstance(getMainObjectType<T>()) as TrimMainObject;

            // A copy of the request's Properties is used, so the Add("Tooltip") below leaves the
            // caller's list as it was.
            TrimMainObjectSearch mainObjectSearch = new TrimMainObjectSearch
            {
                TrimType = trimObj.TrimType,
                Properties = (request.Properties == null) ? new List<string>() : new List<string>(request.Properties)
            };
            
            // at the moment we use Details/Tooltip for the tooltip hack
            mainObjectSearch.Properties.Add("Tooltip");


            // The updater is built and invoked under the shared lock so that SDK calls never
            // overlap between threads.
            lock (_databaseLock) // spinny
            {
                // go execute the updater method - has to be reflection, no other way to do it
                object updater = Activator.CreateInstance(updaterType, new object[] { _databaseManager, mainObjectSearch, new ServiceDefaults { Searching = new WebClientSearching() } });

                // update
                return new SearchResponse(updater.GetType().GetMethod("update").Invoke(updater, new object[] { request, null , null}) as ITrimMainObjectSearchResponse);
            }
        }

        /// <summary>
        /// Specific search behaviour for the UI service.
        /// We're doing no more initialization for this one, just building the search and firing it, returning
        /// the response.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        protected override SearchResponse DoSearch<T>(PostSearch request)
        {
            // Each search builds a fresh converter and search stack under the lock. Results are
            // capped at 100 and paged 30 at a time.
            lock (_databaseLock)
            {
                PropertyConverter propertyConverter = new PropertyConverter(db.get());
                WebClientSearching searchConfig = new WebClientSearching { MaxResultBound = 100, PageSize = 30 };

                // config is now in host constructor
                TrimSearch searchStack = new TrimSearch(db.get(), propertyConverter, searchConfig);
                // Reflection picks the Search overload taking ITrimSearch and closes it over the
                // main object type derived from T. A non-response result becomes null through
                // 'as'.
                return new SearchResponse(typeof(TrimSearch).GetMethod("Search", new Type[] { typeof(ITrimSearch) }).MakeGenericMethod(getMainObjectType<T>()).Invoke(searchStack, new object[] { request }) as ITrimMainObjectSearchResponse);
            }
        }

        /// <summary>
        /// Get the various lists of enum values from the enum objects.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected override IList<EnumItem> getEnumItems(EnumItemDetails request)
        { 
            lock (_databaseLock)
            {
                // Only the first enumeration's items are returned, so a request naming several
                // enums loses all but one. An empty result throws from First().
                KeyValuePair<AllEnumerations, EnumItemList> response = request.Enums.GetEnumItems(db.get(), request.ExcludeUneditedCustomValues).First();
                return response.Value;
            }
        }

        /// <summary>
        /// Return messages for the client
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public override string GetMessage(string messageId, params string[] replacements)
        { 
            lock (_databaseLock)
            {
                // messageId must match a MessageIds member name exactly, because Enum.Parse is
                // case-sensitive here. An unknown name throws ArgumentException.
                return SDK.TrimApplicationBase.GetMessage(db.get(), (SDK.MessageIds)Enum.Parse(typeof(SDK.MessageIds), messageId), replacements);
            }
        }

        /// <summary>
        /// Get the search clauses from somewhere.
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        protected override IList<SearchClauseDef> getSearchClauses(BaseObjectTypes trimType)
        { 
            lock (_databaseLock)
            {
                return _databaseManager.GetSearchClauses(trimType, true);
            }
        }

        /// <summary>
        /// Return a list of columns for a given object type.
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        protected override PropertyOrFieldDef InternalGridProperty(BaseObjectTypes trimType, string propertyOrFieldName)
        { 
            lock (_databaseLock)
            {
                PropertyOrFieldDefFetch propertyDefFetch = new PropertyOrFieldDefFetch(db.get());
                // Fetches a single named property. If nothing comes back, First() throws instead
                // of returning null.
                return propertyDefFetch.Fetch(new PropertyOrFieldDefDetails { TrimType = trimType, GetProperties = new string[] { propertyOrFieldName } }).PropertiesAndFields.First();
            }
        }

        /// <summary>
        /// Return a list of columns for a given object type.
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        protected override PropertyOrFieldDefList InternalGridProperties(BaseObjectTypes trimType, PropertyOrFieldDefType propertyOrFieldDefType, long forObject)
        { 
            lock (_databaseLock)
            {
                PropertyOrFieldDefFetch propertyDefFetch = new PropertyOrFieldDefFetch(db.get());
                return propertyDefFetch.Fetch(new PropertyOrFieldDefDetails { TrimType = trimType, Get = propertyOrFieldDefType, ForObject =  forObject}).PropertiesAndFields;
            }
        }

        /// <summary>
        /// Get the default form for the supplied object type.
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        protected override DataEntryForm getDefaultForm(BaseObjectTypes trimType)
        { 
            lock (_databaseLock)
            {
                // Takes the first object def and its first form. If either list is empty, First()
                // throws.
                return new ObjectDefDetails { IncludeDataEntryForms = true, TrimType = trimType }.GetObjectDefs(db.get()).First().DataEntryFormDefinition.First();
            }
        }

        /// <summary>
        /// This is a generic call to ALL the service-stacks.
        /// These are ITrimMainObjectSearchResponses.
        /// We now have an overloaded update method that takes TrimMainObject, but others are left for fast tracking. Why? Most TrimMainObject update methods can function with those params.
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public override TResponse Post<TResponse>(IReturn<TResponse> request)
        { 
            // The whole post, including the transaction item in RequestContext, runs under the
            // lock. The finally below therefore removes the item before another thread can set its
            // own.
            lock (_databaseLock)
            {
                // Follow the example of http://stackoverflow.com/questions/3178854/how-to-call-generic-method-with-a-given-type-object
                // work out which type of updater service to call

                try
                {
                    // we are responsible for this lot if we have an ElectronicDocument base class, we set the filename
                    // just before we pass this to the checkin process, but only for direct set of internalFilePath,
                    // not if clientUid == -1
                    string checkinFilePath = null;
                    // setFilePath is evaluated only for Record requests. Its true result marks an
                    // in-file check-in.
                    if (request is Record && setFilePath(request as Record))
                    { // if we were actually able to set (either download or tempfile) then its an in file check in
                        // The path is remembered only when the save is bypassed, and is copied
                        // onto the first result after the update.
                        if ((request as Record).ByPassSave == true)  // apparently some clients (Core.TrimClient) try to bypas this, notably the zip download process
                            checkinFilePath = (request as Record).FilePath;
                    }

                    // From here on the request is assumed to be a TrimMainObject. Any other
                    // IReturn makes (request as TrimMainObject) null and throws, which the general
                    // catch wraps.
                    Type updaterType = typeof(TrimObjectUpdater<>).MakeGenericType(getMainObjectType<TResponse>());
                    TrimMainObjectSearch mainObjectSearch = new TrimMainObjectSearch
                    {
                        TrimType = (request as TrimMainObject).TrimType,
                        Properties = (request as TrimMainObject).Properties == null ? new List<string>() : new List<string>((request as TrimMainObject).Properties),
                        PropertySets = (request as TrimMainObject).PropertySets,      // for dialog updates
                        PropertyValue = (request as TrimMainObject).PropertyValue ?? default(PropertyType),
                        StringDisplayType = (request as TrimMainObject).StringDisplayType // we need this value
                    };

                    // at the moment we use Details/Tooltip for the tooltip hack
                    // not sure this will survive, is bad thing to do it to search, as searches may not function in all situations, plus skipping a lot of other detail
                    // we would like to actually apply the tooltip per save, but this is actually a LOOKUP type for a custom field, and pretty hard to work out
                    // when and where it saves. Plus there is a ne save for a lookup, so actaully not that hard.
                    // For now, this is per (in theory) a custom table?
                    mainObjectSearch.Properties.Add("Tooltip");


                    // go execute the updater - has to be reflection, no other way to do it
                    object updater = Activator.CreateInstance(updaterType, new object[] { _databaseManager, mainObjectSearch, new ServiceDefaults { Searching = new WebClientSearching() } });

                    // A check-in callback is supplied only when the Record carries a non-blank
                    // FilePath. Otherwise the updater gets null and performs a plain save.
                    Action<SDK.TrimMainObject, bool> innerfilecheckin = null;
                    if (request is Record && !String.IsNullOrWhiteSpace((request as Record).FilePath))  // documenting
                    {   innerfilecheckin = delegate (SDK.TrimMainObject tmo, bool failOnWarnings)
                        { 
                            (tmo as SDK.Record).DoCheckin((request as Record).FilePath, request as Record, null, null);
                        };
                    }
                     
                    // the transaction is established here
                    RequestContext.Instance.Items["__trimDatabase"] = new TrimDatabase(db.get());
                    
                    // update
                    TResponse response = (updater.GetType().GetMethodInfo("update").Invoke(updater, new object[] { request, null, innerfilecheckin }) as ITrimMainObjectSearchResponse).ToServiceResponse() as TResponse;

                    // was staged for checkin, so we cannot use filecheckin stuff for numbers of reasons
                    // Dont commonly see Files endpoint being called (as per docuemntation say) so resorting to this
                    if (checkinFilePath != null && response is RecordsResponse)
                        (response as RecordsResponse).Results[0].FilePath = checkinFilePath;
                    // When checkinFilePath is set, the response is assumed to hold at least one
                    // result. An empty Results list throws when index 0 is read.
                    return response;
                } catch (TargetInvocationException ex)
                {   // do clean up on this, we sometimes kill the http call in our datasources, need error handling cleanup
                    // Clears pending actions so that a retried request does not replay them after
                    // a failed invoke.
                    if (request is TrimMainObject) (request as TrimMainObject).ActionsToCall = null;
                    // Reflection wraps the updater's exception, so the inner exception is what
                    // gets passed to the client.
                    throw new TrimServiceUIException(ex.InnerException);
                } catch (Exception ex) { throw new TrimServiceUIException(ex); } // wrap for client
                finally
                {   // if we had a transaction, clean up before completion
                    // Runs on success and on failure, so no stale transaction database leaks into
                    // the next request.
                    RequestContext.Instance.Items.Remove("__trimDatabase"); 
                }
            } // end spin
        }

        /// <summary>
        /// Get command actions for the menu.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override IList<CommandDef> GetCommandDefs(BaseObjectTypes trimType)
        { 
            lock (_databaseLock)
            {
                // Passes an empty id array, so no filter by command id is applied.
                return _databaseManager.GetCommandDefs(trimType, new CommandIds[0]); // any command id apparently briks the thing
            }
        }

        /// <summary>
        /// Get command actions for the menu.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override IList<MenuItem> GetObjectMenu(BaseObjectTypes trimType)
        { 
            lock (_databaseLock)
            {
                return _databaseManager.GetObjectMenu(trimType);
            }
        }

        /// <summary>
        /// Utility function to get a TrimObject and throw if null.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        SDK.Record getRecord(long uri)
        {
            // Callers must hold _databaseLock. Each caller here takes it first.
            SDK.Record rec = db.get().FindTrimObjectByUri(SDK.BaseObjectTypes.Record, uri) as SDK.Record;
            if (rec != null) return rec;
            // Throws rather than returning null, so callers can rely on a non-null record.
            throw new TrimServiceUIException(String.Format("{0}, {1} not found.", BaseObjectTypes.Record, uri));
        }

        /// <summary>
        /// Download a record
        /// </summary>
        /// <param name="record"></param>
        /// <param name="fileDownloadPath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override string Download(Record record, string fileDownloadPath, string fileName = null)
        { 
            lock (_databaseLock)
            {
                SDK.Record rec = getRecord(record.Uri);
                if (fileName == null) fileName = rec.SuggestedFileName;
                // getRecord never returns null, so the throw below is not reached from here.
                if (rec != null) return rec.GetDocument(Path.Combine(fileDownloadPath, fileName), false);
                throw new TrimServiceUIException(String.Format("{0}, {1} not found.", record.TrimType, record.Uri));
            }
        }


        /// <summary>
        /// Id is converted to a long record uri. Only a rendition child can be extracted; any other
        /// child, or a missing list, throws.
        /// </summary>
        public override string Download(ChildDownload childDownload, string fileDownloadPath, string fileName = null)
        {
            lock (_databaseLock)
            {
                SDK.TrimChildObjectList recs = getRecord(Convert.ToInt64(childDownload.Id)).GetChildObjectList((SDK.BaseObjectTypes)childDownload.TrimChildType);
                if (recs != null)
                {
                    SDK.TrimChildObject rend = recs.FindChildByUri(childDownload.ChildUri);
                    if (rend is SDK.RecordRendition)
                    {
                        // The default file name is the child uri with the rendition's extension,
                        // for example uri 42 with "pdf" gives "42.pdf".
                        if (fileName == null) fileName = Path.ChangeExtension(childDownload.ChildUri.ToString(), (rend as SDK.RecordRendition).Extension);
                        return (rend as SDK.RecordRendition).Extract(Path.Combine(fileDownloadPath, fileName), false);
                    }
                }
                throw new TrimServiceUIException(String.Format("{0} not found.", childDownload.TrimChildType));
            }
        }

        /// <summary>
        /// Set user options.
        /// Clears the cached options, then updates them through the database manager.
        /// </summary>
        /// <param name="userOptions"></param>  
        public override UserOptionsResponse SetUserOptions(IReturn <UserOptionsResponse> userOptions, UserOptionSetIds userOptionsSetId)
        {
            lock (_databaseLock)
            { 
                // Cached options are cleared before the update, so later reads reload from the
                // database.
                _userOptions.Clear();
                return _databaseManager.UpdateUserOptions(userOptions as IUserOptions , (SDK.UserOptionSetIds)userOptionsSetId) as UserOptionsResponse;
            }
        }

        /// <summary>
        /// Delete a TrimMainObject
        /// </summary>
        /// <param name="request"></param>
        public override void Delete(TrimMainObject request)
        {
            lock (_databaseLock)
            {
                // Looks the object up by uri and type, then deletes it. An unknown uri throws
                // instead of failing silently.
                SDK.TrimMainObject tmo = _databaseManager.GetTrimMainObject(new DeleteMainObject { Id = request.Uri.ToString(), TrimType = request.TrimType });
                if (tmo != null) { tmo.Delete();  }
                else throw new TrimServiceUIException(string.Format("{0} not found.", request.TrimType));
            }
        }
        
       /// <summary>
        /// Return the messages for the passed in message ids
        /// </summary>
        /// <param name="messageIds">An array size > 0 of message ids</param>
        /// <returns>MessagesDictionary</returns>
        public override MessagesDictionary GetMessages(string[] messageIds)
        {
            // The ids are joined into one anchored group, so ["A","B"] becomes "^(A|B)$". The ids
            // are not regex-escaped.
            string regExMessageId = string.Format(@"^({0})$", messageIds.Join("|")) ; // to be tidy
            lock (_databaseLock)
            {
                TrimMessages trimMessages = new TrimMessages(db.get());
                return trimMessages.GetMessages(regExMessageId);
            }
        }


        /// <summary>
        /// Save a selection as a file and return the filename
        /// </summary>
        /// <param name="bobType"></param>
        /// <param name="ids"></param>
        /// <param name="isFile"></param>
        /// <param name="fileName"></param>
        /// <param name="webClientURL"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        public override string GetUIReference(BaseObjectTypes bobType, IEnumerable<long> uris, out bool isFile, string fileName = "", string webClientURL =null , string tempPath=null)
        {
            lock (_databaseLock)
            {
                // search for records by the big hitting utility search (yeah, yeah lets go smarter).
                SDK.TrimMainObjectSearch tmsearch = new SDK.TrimMainObjectSearch(db.get(), (SDK.BaseObjectTypes)bobType);
                // setup the list of uris to pass into the search
                SDK.TrimURIList trimUris = new SDK.TrimURIList(uris.Count());
                // Search selection happens inside the lock, because the SDK database is shared
                // across threads.
                foreach (long uri in uris)
                {
                    trimUris.Add(new SDK.TrimURI(uri));
                }
                // search by the uris
                tmsearch.SelectByUris(trimUris);
                
                // setup the output filename to pass back that is stored temporily until web client collects on the subsequent 'file get endpoint'
                // we have already put it into the TEMP directory
                string outFileName = "";
                // we do a pseudo filename directory juggle because we need to remember which files are in the TEMP area, Icannot even get all
                // .chm files from the TEMP directory beause windows is not threadable enough, so we will give   it a location pre-filtered and with our very own
                // if we didnt get a name
                if (String.IsNullOrWhiteSpace(fileName))
                {
                    // a name no other file in the temp path has
                    outFileName = Guid.NewGuid().ToString();
                }
                else
                    outFileName = fileName;

                // set up a better path, basically a subdirectory of temp
                outFileName = Path.Combine(tempPath, outFileName);

                // isFile is always true on return.
                isFile = true;
                return tmsearch.MakeReference(outFileName); // it seems that this is going to take a while if we have more than 
                // one uri?
            }
        }

        /// <summary>
        /// Return the version number of the SDK
        /// </summary>
        /// <returns></returns>
        public override VersionResponse GetVersion()
        {
            // Reads static SDK values only, so it needs neither the lock nor a connection.
            return new VersionResponse { Version = SDK.TrimApplication.SDKVersion, SoftwareVersion = SDK.TrimApplication.SoftwareVersion };
        }

        /// <summary>
        /// Parse a search
        /// </summary>
        /// <param name="trimType"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public override TrimSearchStack ParseSearch(BaseObjectTypes trimType, string query)
        { 
            lock (_databaseLock)
            {
                return _databaseManager.ParseSearch(trimType, query);
            }
        }

        //
        // TestClient only supports uploading the file at transaction end
        // so we simply return the filepath that they have passes in
        //
        public override string UploadFile(string filePath, string contentType)
        {
            // No upload is done. The path is returned unchanged for check-in at transaction end.
            return filePath;
        }

        /// <summary>
        /// Given a type, retirn the enum def
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        protected override ObjectDef getObjectDef(BaseObjectTypes trimType)
        {
            lock (_databaseLock)
            {
                // Index 0 throws if no definition exists for the type.
                return _databaseManager.GetObjectDefs(new ObjectDefDetails { TrimType = trimType })[0];
            }
        }

        /// <summary>
        /// Given a record, load it from the TRIM database, then get the thumbnail jpg and extract it to the passed in directory.
        /// </summary>
        /// <param name="record"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        protected override string DownloadThumbnailInternal(Record record, string path)
        {
            lock (_databaseLock)
            {
                SDK.Record rec = getRecord(record.Uri);
                // The output name is the record uri with .png, for example uri 42 gives "42.png".
                // An existing file is overwritten.
                string outFilePath = Path.Combine(path, String.Format("{0}.png", record.Uri));
                HttpResult thumbnail = _databaseManager.GetThumbnail(rec);
                using (FileStream fileStream = File.Create(outFilePath)) thumbnail.WriteToAsync(fileStream).Wait();
                return outFilePath;
            }
        }

        /// <summary>
        /// Do an html preview for the passed in record. Place the html and extracted content relative
        /// to the passed in directory.
        /// The html archive is extracted into a folder named after the record uri and the path to its default.html is returned.
        /// </summary>
        /// <param name="record"></param>
        /// <param name="fileDownloadPath"></param>
        /// <returns></returns>
        public override string HtmlPreview(Record record, string fileDownloadPath)

        {
            lock (_databaseLock)
            {
                // The cache lives under the system temp path.
                DocumentBuilder dp = new DocumentBuilder(db.get(), new IXVEVO.GARROLOR.Service.Utils.CachePath(Path.GetTempPath(), AppDomain.CurrentDomain.BaseDirectory));

                SDK.Record sdkRecord = getRecord(record.Uri);
                string arch = dp.GetHtmlArchive(new IXVEVO.GARROLOR.Service.ElectronicDocument(sdkRecord)).FileInfo.FullName;
                // CreateDirectory then Delete(true) leaves the path absent, which
                // ExtractToDirectory needs because it throws if target files already exist.
                DirectoryInfo outdir = Directory.CreateDirectory(Path.Combine(fileDownloadPath, record.Uri.ToString()));
                outdir.Delete(true); // we don't roll like that - this address is unique to the content asked to see, and we are fresh as a daisy
                // extract the archive to disk
                System.IO.Compression.ZipFile.ExtractToDirectory(arch, outdir.FullName);
                // Assumes the archive contains default.html at its root.
                return Path.Combine(outdir.FullName, "default.html"); // give it back, this is typical
            }
        }

        public override PropertyOrFieldDefList UpdateProperties(PropertyOrFieldDefUpdate request)
        {
            lock (_databaseLock)
            {
                // Replacing the cache dictionary forces grid definitions to be fetched again after
                // the update.
                _gridPropertyDefs = new Dictionary<string, PropertyOrFieldDefList>();        // kick down the cache
                PropertyOrFieldDefFetch propertyDefFetch = new PropertyOrFieldDefFetch(db.get());
                return propertyDefFetch.Update(request).PropertiesAndFields;
            }
        }

        // dms related calls
        #region

        /// <summary>
        /// If a record auto-checkins, then we should remove the thing
        /// from our subscriptions list (or the dumb thing goes in to infinite loop
        /// of doom).
        /// We expect this to be called immediately after the record has auto checkin boolean turned
        /// false
        /// </summary>
        /// <param name="offlinePath"></param>
        public override OfflineRecord RemoveOfflineRecordFromAutoCheckin(string offlinePath)
        {
            lock (_databaseLock)
            {
                // refresh the cache, first item is the object type, second is the uri of the context
                // 0 means all objects of the requested type
                SDK.Database db = this.db.get();
                // Refreshing first makes the scan see offline records changed outside this
                // process.
                db.RefreshCache(SDK.BaseObjectTypes.OfflineRecord, 0);

                SDK.TrimMainObjectSearch tmos = new SDK.TrimMainObjectSearch(db, SDK.BaseObjectTypes.OfflineRecord);
                tmos.SelectAll();

                // locate the offline record which points to the file
                foreach (SDK.OfflineRecord o in tmos)
                {
                    // The match is an exact, case-sensitive string comparison, and only the first
                    // match is used. Returns null when nothing matches.
                    if (o.FullFileName == offlinePath)
                    {

                        var offlineRecord = new OfflineRecord();
                        offlineRecord.Uri = o.Uri;
                        offlineRecord.FileName = o.Name;
                        offlineRecord.NameString = o.NameString;
                        offlineRecord.FullFileName = o.FullFileName;
                        offlineRecord.AutoCheckin = o.AutoCheckin;
                        // RecordUri is assumed to have a value, because .Value on a null nullable
                        // throws.
                        offlineRecord.RecordUri = o.RecordUri.Value;

                        // nuke the offline from list
                        o.ClearAutoCheckinStatus();

                        return offlineRecord;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the offline path for a record - it doesn't actually assign it or do anything though,
        /// this is a check to see if there is an existing offline
        /// copy (which is returned).
        /// </summary>
        /// <param name="recordUri"></param>
        /// <returns></returns>
        public override string GetOfflinePath(long recordUri)
        {

            lock (_databaseLock)
            {
                // refresh the cache, first item is the object type, second is the uri of the context
                // 0 means all objects of the requested type
                SDK.Database db = this.db.get();
                db.RefreshCache(SDK.BaseObjectTypes.OfflineRecord, 0);

                SDK.TrimMainObjectSearch tmos = new SDK.TrimMainObjectSearch(db, SDK.BaseObjectTypes.OfflineRecord);
                tmos.SelectAll();

                // locate the offline record which points to the file
                foreach (SDK.OfflineRecord o in tmos)
                {
                    // Returns the first offline copy found for the record, or null when there is
                    // none.
                    if (o.RecordUri == recordUri)
                    {

                        return o.FullFileName;
                    }
                }
            }

            return null;
        }

        #endregion dms related calls

        /// <summary>
        /// Local class to maintain a single server db object across multiple transactions.
        /// All Synchronization is handled by this class.
        /// </summary>
        private class DB : IDisposable
        {
            /// <summary>
            /// Explicit static constructor to tell C# compiler
            /// not to mark type as beforefieldinit
            /// Basically we can initialize the trim environment (loading all the dll's
            /// once
            /// </summary>
            static DB()
            {
                // Runs once per AppDomain before the first DB is used, so the SDK is initialised
                // before any Database is created.
                SDK.TrimApplicationBase.Initialize();
                // Enables cross-thread use of the shared database. Callers still serialise through
                // _databaseLock.
                SDK.Database.AllowAccessFromMultipleThreads = true;    // can potentially cause issues with 
                // threadsafe behavior
            }


            /// <summary>
            /// Not super hot on this being static, but there is definitely some benefit in
            /// that the IsConnected status is consistent across all connections.
            /// </summary>
            static IXVEVO.GARROLOR.SDK.Database s_db;
            /// <summary>
            /// Owning wrappers not yet disposed; they share the database the first of them created,
            /// and the last one disposed disposes it.
            /// </summary>
            static int s_owners;
            /// <summary>
            /// True only when this wrapper created the database itself, so a caller-supplied
            /// database is never disposed here.
            /// </summary>
            bool disposeThis = false;

            /// <summary>
            /// Create without any objects, we are running in host context
            /// </summary>
            internal DB()
            {
                // The first owner creates the static database shared by all instances; later
                // owners share it.
                lock (_databaseLock) if (s_owners++ == 0) s_db = new IXVEVO.GARROLOR.SDK.Database();
                disposeThis = true;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="database"></param>
            internal DB(IXVEVO.GARROLOR.SDK.Database database)
            {
                s_db = database;
            }

            /// <summary>
            /// Return the database, connecting it first if it is not connected.
            /// </summary>
            /// <returns></returns>

            internal IXVEVO.GARROLOR.SDK.Database get()
            {
                // At least for WebClient, there is a lot
                // of flux during startup and connecting - launching the first connection causes
                // thrashing of new thread launches, some of which are then terminated, so a
                // simultaneous thread may call dispose() while another is connecting.

                // plus this is just generallyt a good idea to ensure a single thread is not
                // creating multple connections where onlya  single one is required.

                // locking the entire object is a bit overkill, but is hte simplest way.
                lock (_databaseLock)
                {
                    // The connect check and the Connect call happen together under the lock, so
                    // two threads cannot connect at the same time.
                    if (!s_db.IsConnected)
                    {
                        try
                        {
                            s_db.Connect();
                        }
                        catch
                        {
                            // connect has failed, sorce of exception
                            // An owned database is disposed and replaced by a new one, so the next
                            // get() connects again; a supplied one is left to its owner.
                            if (disposeThis) { s_db.Dispose(); s_db = new IXVEVO.GARROLOR.SDK.Database(); }
                            throw;
                        }

                        if (s_db.IsConnected)
                        {
                            // The event is raised only by a connect made here, and never for an
                            // already connected database.
                            OnConnectionMade();
                        }
                    }
                }
                // Returned outside the lock. A concurrent Dispose can null s_db after the check
                // above.
                return s_db;
            }

            /// <summary>
            /// Connection made event.
            /// Raised every time a successful connect is made.
            /// </summary>
            internal event EventHandler ConnectionMade;

            protected void OnConnectionMade()
            {   
                if (ConnectionMade != null)
                {
                    ConnectionMade(this, null);
                }
            }

            internal bool GetIsConnected()
            {
                // The null check is needed because Dispose sets s_db to null.
                return s_db != null && s_db.IsConnected;
            }

            // Track whether Dispose has been called.
            private bool _disposed = false;

            /// <summary>
            /// Implement IDisposable.
            /// Do not make this method virtual.
            /// A derived class should not be able to override this method.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }


            /// <summary>
            /// Dispose(bool disposing) executes in two distinct scenarios.
            /// If disposing equals true, the method has been called directly
            /// or indirectly by a user's code. Managed and unmanaged resources
            /// can be disposed.
            /// If disposing equals false, the method has been called by the 
            /// runtime from inside the finalizer and you should not reference 
            /// other objects. Only unmanaged resources can be disposed.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                // Only the last owning wrapper disposes. It nulls the shared static, which affects
                // every other instance.
                if (disposeThis)
                {
                    // Check to see if Dispose has already been called.
                    if (_disposed)
                    { return; }

                    // If disposing equals true, dispose all managed 
                    // and unmanaged resources.
                    if (disposing)
                    {
                        // Dispose managed resources. The caller holds _databaseLock.
                        if (--s_owners == 0 && s_db != null) { s_db.Dispose(); s_db = null; }

                        // Indicate that the instance has been disposed.
                        _disposed = true;
                    }
                }
            }
        }
    }
}
