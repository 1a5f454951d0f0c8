/*
 * Service plumbing shared by the object action services. BaseRecordOpenService wraps a record
 * close or reopen call supplied by its subclass, optionally capturing the SDK's log in a temporary
 * file whose text goes back on the request. MethodRequestExtensions toggle user field usage on
 * record types and field definitions, and MethodServiceBase supplies lazily created helpers, a
 * lookup that turns a missing object into a 404, and the process-wide list of supported object
 * types found by reflection. Database is read from the current request's Items under
 * "__trimDatabase", so every member that touches it depends on that entry having been stored
 * earlier in the request.
 */
using IXVEVO.GARROLOR.Framework.Services;
using IXVEVO.GARROLOR.Service.Interfaces;
using IXVEVO.GARROLOR.ServiceModel;
using System;
using System.Collections.Generic;
using System.IO;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service
{
    
    /// <summary>
    /// Shared base for record close and reopen actions; subclasses supply the SDK call through
    /// doCloseOrReopen.
    /// </summary>
    public abstract class BaseRecordOpenService : MethodServiceBase, IXVEVO.GARROLOR.Service.IMainObjectActionService
    {
        /// <summary>
        /// Close and reopen apply to records only.
        /// </summary>
        public IEnumerable<IXVEVO.GARROLOR.SDK.BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new SDK.BaseObjectTypes[]
                {
                    SDK.BaseObjectTypes.Record
                };
            }
        }

        /// <summary>
        /// Returns null for a request that is not ICloseOrReopen. With LogResults a uniquely named
        /// .log file in the web server work path is created and its path handed to doCloseOrReopen;
        /// a false result becomes an ApplicationException carrying the record's error message.
        /// </summary>
        protected object basePost(BaseMainObjectMethod request, Func<SDK.Record, string, bool> doCloseOrReopen)
        {
            ICloseOrReopen requestCloseOpen = request as ICloseOrReopen;
            if (requestCloseOpen == null)
                return null;

            TempFile tempFile = null;
            if (requestCloseOpen.LogResults)
            {
                tempFile = new TempFile(string.Format("{0}.log", Guid.NewGuid()), true, SDK.TrimApplication.WebServerWorkPath, this.Database.CurrentUser);
            }
            try
            {
                object result = base.doPost<SDK.Record>(request,
                    (record) =>
                    {
                        if (!doCloseOrReopen(record, tempFile == null ? null : tempFile.Path))
                        {
                            throw new ApplicationException(string.Format(Strings.Error_Error_In, request.GetType().Name, record.ErrorMessage));
                        }
                    }
                );
                // The log text is copied onto the request only when ParentId is empty; callActions
                // sets ParentId when actions run under a parent object.
                if (requestCloseOpen.LogResults && string.IsNullOrEmpty(request.ParentId))
                {

                    requestCloseOpen.SetLogMessage(File.ReadAllText(tempFile.Path));
                }
                return result;
            }
            finally
            {
                // The temporary file is disposed whether the call succeeded or threw.
                if (tempFile != null)
                {
                    tempFile.Dispose();
                }
            }
        }
    }

    public static class MethodRequestExtensions
    {
        /// <summary>
        /// Does nothing when UserField is null; otherwise it resolves the field in the record
        /// type's database, switches its usage and saves the record type straight away. The using
        /// block disposes recType.Database on the way out.
        /// </summary>
        public static void SetUserFieldUsage(this BaseUsesField request, SDK.RecordType recType, bool turnUsageOn = true)
        {

            using (var db = recType.Database)
            {

                if (request.UserField != null)
                {
                    SDK.FieldDefinition userField = request.UserField.FindTrimObject(db) as SDK.FieldDefinition;
               
                    recType.SetUserFieldUsage(userField, turnUsageOn);
                    recType.Save();
                }
            }
        }

        /// <summary>
        /// An object type takes precedence over a location type, so at most one of the two is
        /// applied, and a specific IsUsedForObject is applied on top of either. Nothing is saved
        /// here, unlike SetUserFieldUsage, but fieldDef.Database is disposed on exit.
        /// </summary>
        public static void IsUsedFor(this BaseIsUsedFor request, SDK.FieldDefinition fieldDef, bool turnUsageOn = true)
        {
            using (var db = fieldDef.Database)
            {
                
                if (request.IsUsedForObjectType != BaseObjectTypes.Unknown)
                {
                    fieldDef.SetIsUsedFor((SDK.BaseObjectTypes)request.IsUsedForObjectType, turnUsageOn);
                }
                else if (request.IsUsedForLocationType != SDK.LocationType.NotSet)
                {
                    fieldDef.SetIsUsedForLocation(request.IsUsedForLocationType, turnUsageOn);
                }

                if (request.IsUsedForObject != null)
                {
                    fieldDef.SetIsUsedFor(request.IsUsedForObject.FindTrimObject(db), turnUsageOn);
                }                
            }
        }
    }

    [ServiceStack.ClientCanSwapTemplates()]
    [RouteDefaults]
    [RedirectPostResponse]
    public abstract partial class MethodServiceBase : ServiceStack.Service
    {
        /// <summary>
        /// Filled lazily without a lock, set only once full, and then reused for the life of the process.
        /// </summary>
        private static List<SDK.BaseObjectTypes> supportedTypes = null;

        /// <summary>
        /// Created on first use from the request's Database and reused for the rest of this service
        /// instance.
        /// </summary>
        virtual protected ITrimDatabaseManager DatabaseManager
        {
            get
            {
                if (_databaseManager == null)
                {
                    _databaseManager = new TrimDatabaseManager(this.Database);
                }
                return _databaseManager;
            }
        }
        ITrimDatabaseManager _databaseManager;


        virtual protected IDefaultProperties defaults
        {
            get
            {
                if (_defaults == null)
                {
                    // Built once per service instance, while ServiceDefaults itself is resolved
                    // again on every access.
                    _defaults = new Defaults(ServiceDefaults);
                }
                return _defaults;
            }
        }
        Defaults _defaults;

        virtual protected IXVEVO.GARROLOR.Web.Configuration.ServiceDefaults ServiceDefaults
        {
            get
            {
                // TryResolve yields null when no IServiceDefaultsFactory is registered, which
                // makes this call throw.
                return TryResolve<IServiceDefaultsFactory>().GetDefaults();
            }
        }

        bool _save;
        protected SDK.TrimMainObject GetTrimMainObject(IMainObjectActionRequest request)
        {
            SDK.TrimMainObject trimObject = DatabaseManager.GetTrimMainObject(request);
            if (trimObject == null)
            {
                // A missing object becomes an HTTP 404 whose message names the requested TrimType.
                throw new HttpError(System.Net.HttpStatusCode.NotFound, "404", string.Format(Strings.Error_FileNotFound, request.TrimType));

            }
            return trimObject;
        }

        virtual protected SDK.Database Database
        {
            get
            {
                return (ServiceStack.RequestContext.Instance.Items["__trimDatabase"] as ITrimDatabase).Database;
            }
        }

        /// <summary>
        /// Scans the assembly of the Record model for subclasses of TrimMainObject, and of
        /// TrimChildObject except names ending in Ref, and maps each class name to the
        /// BaseObjectTypes member of the same name.
        /// </summary>
        public static SDK.BaseObjectTypes[] getAllSupportedTypes()
        {
            if (supportedTypes == null)
            {
                var types = new List<SDK.BaseObjectTypes>();
                foreach (var type in typeof(Record).Assembly.GetTypes())
                {
                    if (type.IsSubclassOf(typeof(TrimMainObject))
                        || (type.IsSubclassOf(typeof(TrimChildObject)) && !type.Name.EndsWith("Ref"))
                    )
                    {
                        // Enum.Parse throws when a matching class has no member of that name, and
                        // the list then stays unset.
                        types.Add((SDK.BaseObjectTypes)Enum.Parse(typeof(SDK.BaseObjectTypes), type.Name));
                    }
                }
                supportedTypes = types;
            }

            // Each call returns a new array, so callers cannot change the cached list.
            return supportedTypes.ToArray();
        }

        /// <summary>
        /// Builds an ObjectDef for every supported type on each call and keeps the ids of those
        /// that typeTest accepts; nothing is cached.
        /// </summary>
        public static SDK.BaseObjectTypes[] getSupportedTypesFor(Func<SDK.ObjectDef, bool> typeTest)
        {
            List<SDK.BaseObjectTypes> results = new List<SDK.BaseObjectTypes>();
            foreach (var type in getAllSupportedTypes())
            {
                SDK.ObjectDef objectDef = new SDK.ObjectDef(type);
               
                if (typeTest(objectDef))
                    results.Add(objectDef.Id);
            }

            return results.ToArray();
        }
    }
}
