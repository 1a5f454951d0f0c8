// Stand-in for the native client's library that loads TrimSDKData: the base class with the members TrimSDKData overrides and calls, written from TrimSDKData.
using System;
using System.Collections.Generic;
using System.IO;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service.UI
{
    /// <summary>
    /// The native client's data source: what the client asks of the records service when it runs
    /// it in its own process (TrimSDKData is the service's implementation).
    /// </summary>
    public abstract class TrimDataBase : IDisposable
    {
        /// <summary>User options the client has read, per option set; cleared when they change.</summary>
        protected Dictionary<UserOptionSetIds, UserOptionsResponse> _userOptions = new Dictionary<UserOptionSetIds, UserOptionsResponse>();

        /// <summary>Grid column definitions the client has read, per object type and name.</summary>
        protected Dictionary<string, PropertyOrFieldDefList> _gridPropertyDefs = new Dictionary<string, PropertyOrFieldDefList>();

        /// <summary>Whether the data source has finished loading (see loaded).</summary>
        public bool IsLoaded { get; private set; }

        /// <summary>Called by the implementation once it is connected and ready.</summary>
        protected void loaded()
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Whether the record brings a file of the client's to check in: its FilePath names a file
        /// that exists.
        /// </summary>
        protected bool setFilePath(Record record)
        {
            string path = record.FilePath;
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
        }

        public abstract void Dispose();

        /// <summary>Folder of the records server's native files.</summary>
        public abstract string NativeBinariesPath { get; }

        protected abstract SearchResponse SaveFromDataEntryForm<T>(TrimMainObject request) where T : ITrimMainObjectSearchResponse;

        protected abstract SearchResponse DoSearch<T>(PostSearch request) where T : ITrimMainObjectSearchResponse;

        protected abstract IList<EnumItem> getEnumItems(EnumItemDetails request);

        public abstract string GetMessage(string messageId, params string[] replacements);

        protected abstract IList<SearchClauseDef> getSearchClauses(BaseObjectTypes trimType);

        protected abstract PropertyOrFieldDef InternalGridProperty(BaseObjectTypes trimType, string propertyOrFieldName);

        protected abstract PropertyOrFieldDefList InternalGridProperties(BaseObjectTypes trimType, PropertyOrFieldDefType propertyOrFieldDefType, long forObject);

        protected abstract DataEntryForm getDefaultForm(BaseObjectTypes trimType);

        public abstract TResponse Post<TResponse>(IReturn<TResponse> request) where TResponse : class, ITrimMainObjectSearchResponse;

        public abstract IList<CommandDef> GetCommandDefs(BaseObjectTypes trimType);

        public abstract IList<MenuItem> GetObjectMenu(BaseObjectTypes trimType);

        public abstract string Download(Record record, string fileDownloadPath, string fileName = null);

        public abstract string Download(ChildDownload childDownload, string fileDownloadPath, string fileName = null);

        public abstract UserOptionsResponse SetUserOptions(IReturn<UserOptionsResponse> userOptions, UserOptionSetIds userOptionsSetId);

        public abstract void Delete(TrimMainObject request);

        public abstract MessagesDictionary GetMessages(string[] messageIds);

        public abstract string GetUIReference(BaseObjectTypes bobType, IEnumerable<long> uris, out bool isFile, string fileName = "", string webClientURL = null, string tempPath = null);

        public abstract VersionResponse GetVersion();

        public abstract TrimSearchStack ParseSearch(BaseObjectTypes trimType, string query);

        public abstract string UploadFile(string filePath, string contentType);

        protected abstract ObjectDef getObjectDef(BaseObjectTypes trimType);

        protected abstract string DownloadThumbnailInternal(Record record, string path);

        public abstract string HtmlPreview(Record record, string fileDownloadPath);

        public abstract PropertyOrFieldDefList UpdateProperties(PropertyOrFieldDefUpdate request);

        public abstract OfflineRecord RemoveOfflineRecordFromAutoCheckin(string offlinePath);

        public abstract string GetOfflinePath(long recordUri);
    }
}
