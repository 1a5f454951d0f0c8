/*
 * Serves electronic documents over HTTP as HTML previews, zipped HTML archives, thumbnails and the
 * resource files that previews link to. To build a preview, the SDK extracts the document as HTML
 * into a per-user preview folder, the extra files are copied under a resource subfolder, and the
 * folder is then moved into a live cache folder for the document. Later requests reuse that cache
 * while the cached file's write time matches the document's modified date. Reads hold a
 * TrimObjectLocker read lock, and a rebuild switches to a write lock before it deletes and
 * replaces the cache. Preview, live and template paths come from the injected IPaths; the archive
 * folder comes from the web server work path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using ServiceStack.Logging;
using ServiceStack.Web;
using ServiceStack.Text;
using IXVEVO.GARROLOR.Service.Utils;

namespace IXVEVO.GARROLOR.Service
{
    public class DocumentBuilder : IDocumentBuilder
    {
        protected static readonly ILog Log = LogManager.GetLogger(typeof (DocumentBuilder));
        private Database _database;
        private IPaths _serverPaths;
        private string _userName;
        private const string FILE_NAME_DEFAULT = "default.html";
        private const string RESOURCE_PATH = "resource";

        /// <summary>
        /// Managed thread id, used only to tell concurrent requests apart in debug logs.
        /// </summary>
        private static int GetCurrentThreadId() { return System.Threading.Thread.CurrentThread.ManagedThreadId; }

        /// <summary>
        /// The current user's sort name is read once here and used only in log messages.
        /// </summary>
        public DocumentBuilder(Database database, IPaths serverPaths)
        {
            _database = database;
            _serverPaths = serverPaths;
            _userName = _database.CurrentUser.SortName;
        }

        public static object GetDocument(ElectronicDocument record, Disposition disposition, bool suppressLastAction,
            string urlEncodeFilename = null, bool forViewing = false)
        {
            return TrimDocumentStream.GetWriter(record, disposition, suppressLastAction, urlEncodeFilename, forViewing);
        }

        /// <summary>
        /// The preview folder is requested by record Uri together with the current user's Uri.
        /// </summary>
        private string GetHTMLPreviewPath(long recordUri, bool createFolder = true)
        {
            return _serverPaths.getHtmlPreviewPath(recordUri, (long)_database.CurrentUser.Uri, createFolder);
        }

        public bool BypassLogging { get; set; }

        /// <summary>
        /// A cache hit needs the SDK to report the document as in the client cache and the cached
        /// file's write time to equal the document's modified date, which downloadHtml sets on the
        /// file it writes. On a hit the record is marked as viewed unless BypassLogging is set, and
        /// any failure of that notification is swallowed so the cached bytes are still returned.
        /// </summary>
        private bool isCacheValid(string cachedFile, ElectronicDocument record)
        {
            Log.Debug(string.Format("Checking Cache: {0}, for: {1}", cachedFile, _userName));
            if (record.IsDocumentInClientCache && record.IsLastWriteTimeSame(cachedFile))
            {
                Log.Debug(string.Format("Document cached: {0}", cachedFile));
                if (!BypassLogging)
                {
                    try
                    {
                        record.NotifyViewed();
                    }
                    catch
                    {
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any read failure, such as no cached file yet, is logged at debug level and returned as
        /// an empty array, which GetHtmlFile treats as a cache miss.
        /// </summary>
        private byte[] getCachedHtml(string cachedFile, string recordUri)
        {
            try
            {
                return new FileInfo(cachedFile).ReadFully();
            }
            catch (Exception e)
            {
                if (Log.IsDebugEnabled)
                    Log.DebugFormat("Cached HTML not found : {3}, Record: {0}, thread: {1}, for: {2}", recordUri,
                        GetCurrentThreadId(), _userName, e.Message);
            }
            return new byte[] {};
        }

        /// <summary>
        /// Returns the bytes of the cached default.html and rebuilds the live cache on a miss. It
        /// starts under a read lock; on a miss it releases that lock and takes the write lock.
        /// writeLockApplied tells the finally block which of the two locks is held at that point
        /// and must be released.
        /// </summary>
        private byte[] GetHtmlFile(ElectronicDocument record, string resourcePath = RESOURCE_PATH)
        {
            bool writeLockApplied = false;
            TrimObjectLocker.LockForReading(record);
            try
            {
                string cachepath = _serverPaths.getHtmlLivePath(record.Id, true);
                string cachedFile = Path.Combine(cachepath, FILE_NAME_DEFAULT);
                byte[] cachedBytes = getCachedHtml(cachedFile, record.Id);

                // An empty read counts as a miss even before the timestamp is checked.
                if (cachedBytes.Length > 0 && isCacheValid(cachedFile, record))
                {
                    return cachedBytes;
                }
                //Change to write lock
                TrimObjectLocker.UnlockFromReading(record);
                TrimObjectLocker.LockForWriting(record);
                writeLockApplied = true;

                if (Log.IsDebugEnabled) Log.DebugFormat("Getting HTML file not in cache: {0}, thread: {1}, for: {2}", record.Id, GetCurrentThreadId(), _userName);
                // The old live folder is removed first because Directory.Move fails when the
                // destination already exists.
                Directory.Delete(cachepath, true);

                if (Log.IsDebugEnabled) Log.DebugFormat("Folder EXISTS {0}, thread: {1}, for {2}", Directory.Exists(cachepath), GetCurrentThreadId(), _userName);
                // Reloads a Record's data before extracting; for the other wrapped kinds Refresh
                // does nothing.
                record.Refresh();

                FileInfo zipfh = downloadHtml(record, resourcePath);

                // The whole preview folder, default.html together with its resource subfolder,
                // becomes the live cache folder for this document's Id.
                Directory.Move(zipfh.DirectoryName, cachepath);
                return new FileInfo(cachepath + zipfh.Name).ReadFully();
            }
            finally
            {
                //remove write lock
                               if (writeLockApplied)
                                  TrimObjectLocker.UnlockFromWriting (record);
                else
                    TrimObjectLocker.UnlockFromReading (record);
                Log.DebugFormat("**** Returned write lock for {0}, thread: {1}", record.Id, GetCurrentThreadId());
            }
        }

        /// <summary>
        /// Reads the cached preview with BOM-based encoding detection and replaces every occurrence
        /// of the text "resource" with resourcePath plus a slash; for example, resourcePath "files"
        /// turns "resource" into "files/". GetHtmlFile is called with its default resource folder
        /// name.
        /// </summary>
        public string GetHtmlString(ElectronicDocument record, string resourcePath)
        {
            using (var sr = new StreamReader(new MemoryStream(GetHtmlFile(record)), true))
            {
                return sr.ReadToEnd().Replace(RESOURCE_PATH, resourcePath + "/");
            }
        }

        /// <summary>
        /// Looks up a named template through IPaths and returns false with a null html when no such
        /// file exists, so GetHtml falls back to the raw preview.
        /// </summary>
        private bool getFileHtml(string fileName, out string html)
        {
            html = null;
            //Expects the template file to hold {0} (title) and {1} (body) placeholders.
            var file = _serverPaths.getHtmlTemplatePath(fileName);
            if (File.Exists(file))
            {
                using (StreamReader sr = File.OpenText(file))
                {
                    html = sr.ReadToEnd();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Converts electronic document to HTML.
        /// </summary>
        /// <param name="record"></param>
        /// <param name="resourcePath"></param>
        private FileInfo downloadHtml(ElectronicDocument record, string resourcePath = RESOURCE_PATH)
        {
            // The extraction goes into the preview folder, and the resource subfolder is created
            // inside it before the extract runs.
            string temppath = GetHTMLPreviewPath(record.Uri);

            var tehtml = Directory.CreateDirectory(temppath);
            var teresource = Directory.CreateDirectory(Path.Combine(temppath, resourcePath));

            ExtractDocument ex = record.GetExtractDocument();
            ex.ConvertToHTML = true;
            ex.HTMLHeader = " ";
            ex.HTMLFooter = " ";
            ex.FileName = FILE_NAME_DEFAULT;

            try
            {
                // After extraction, the files of every subfolder other than the resource folder
                // are copied, without overwriting, into a folder of the same name under the
                // resource folder. Every top-level file except default.html is copied into the
                // resource folder with overwriting. Both name comparisons ignore case.
                ex.DoExtract(temppath, true, false, resourcePath);
                foreach (DirectoryInfo dir in tehtml.EnumerateDirectories())
                {
                    if (dir.Name.ToLower() != teresource.Name.ToLower())
                    {
                        string path = Path.Combine(teresource.FullName, dir.Name);
                        if (!Directory.Exists(path))
                            Directory.CreateDirectory(path);

                        foreach (var fileInfo in dir.GetFiles())
                        {
                            string npath = Path.Combine(path, fileInfo.Name);
                            fileInfo.CopyTo(npath, false);
                        }
                    }
                }

                foreach (var fileInfo in tehtml.GetFiles())
                {
                    if (fileInfo.Name.ToLower() != FILE_NAME_DEFAULT)
                        fileInfo.CopyTo(Path.Combine(teresource.FullName, fileInfo.Name), true);
                }
            }
            catch (Exception e)
            {
                // Extraction and copy errors are only logged as warnings; the check on the output
                // file below decides whether the request fails.
                Log.Warn(e.Message);
            }
            // A missing output file becomes a 404 that carries the extractor's error message, with
            // code "100".
            if (!File.Exists(ex.FileName))
                throw new HttpError(HttpStatusCode.NotFound, "100", ex.ErrorMessage);

            string s = string.Empty;
            using (var sr = File.OpenText(ex.FileName))
                s = sr.ReadToEnd().Replace("src=\"\\", "src=\"");
            File.WriteAllText(ex.FileName, s);
            
            // Setting the document's modified date as the file's write time is what lets
            // isCacheValid match the file later.
            return new FileInfo(ex.FileName) {LastWriteTime = record.DateModified};
        }

        public HttpResult GetHtml(ElectronicDocument record)
        {
            string formatStr = null;
            HttpResult result;
            // With a template, the HTML-encoded title and the body fill {0} and {1}. Without one,
            // the raw preview HTML is returned. Both are served inline under the suggested name
            // with an .html extension.
            if (
                getFileHtml("template", out formatStr))
            {
                // Both branches go through GetHtmlFile, so a cache miss rebuilds the preview
                // either way. The template is filled by string.Format, so any literal braces in it
                // must be doubled.
                using (var sr = new StreamReader(new MemoryStream(GetHtmlFile(record)), true))
                {
                    result = new HttpResult(string.Format(formatStr, WebUtility.HtmlEncode(record.Title), sr.ReadToEnd()), MimeTypes.Html);
                }
            }
            else
            {
                using (var sr = new StreamReader(new MemoryStream(GetHtmlFile(record)), true))
                {
                    result = new HttpResult(sr.ReadToEnd(), MimeTypes.Html);
                }
            }
            result.Headers.Add(HttpHeaders.ContentDisposition,
                    string.Format("inline; filename=\"{0}\"", Path.ChangeExtension(record.SuggestedFileName, "html")));

            return result;
        }

        /// <summary>
        /// Builds a fresh extraction with an empty resource path and zips the extracted folder to a
        /// file named after the record Uri, for example 42.zip for Uri 42, in the archive cache
        /// folder. It returns the zip as an attachment named like the document with a .zip
        /// extension. The whole build runs under the write lock.
        /// </summary>
        public HttpResult GetHtmlArchive(ElectronicDocument record)
        {
            long recordUri = record.Uri;
            TrimObjectLocker.LockForWriting(record);
            //prepare zip
            try
            {
                FileInfo zipfh = downloadHtml(record, "");
                var paths = new CachePath(TrimApplication.WebServerWorkPath, null);
                string tempzip = paths.getCachePath(CachePaths.htmlArchive);

                if (!Directory.Exists(tempzip))
                    Directory.CreateDirectory(tempzip);
                string outputzip = string.Format("{0}\\{1}.zip", tempzip, recordUri);

                try
                {
                    // File.Delete does nothing when the file is missing, and CreateFromDirectory
                    // fails when the target already exists, so any earlier zip for this Uri is
                    // removed first.
                    File.Delete(outputzip);
                    ZipFile.CreateFromDirectory(zipfh.DirectoryName, outputzip);
                    return new HttpResult(new FileInfo(outputzip))
                    {
                        LastModified = record.DateModified,
                        Headers =
                        {
                            {
                                HttpHeaders.ContentDisposition,
                                string.Format("attachment; filename=\"{0}\"",
                                    Path.ChangeExtension(record.SuggestedFileName, "zip"))
                            }
                        }
                    };
                }
                finally
                {
                    // The extracted folder is deleted whether or not zipping succeeds; the zip
                    // file stays until the next archive for the same Uri replaces it.
                    Directory.Delete(zipfh.DirectoryName, true);
                }
            }
            finally
            {
                TrimObjectLocker.UnlockFromWriting(record);
            }
        }

        public HttpResult GetThumbnail(Record record)
        {
            try
            {
                Log.Debug("GetThumbnail");
                var tdbm = new TrimDatabaseManager(_database);
                return tdbm.GetThumbnail(record);
            }
            catch
            {
                return new HttpResult(HttpStatusCode.NotFound, "thumbnail not found");
            }
        }

        /// <summary>
        /// Serves one file from the document's live resource folder: path is an optional subfolder
        /// and resourceId is the file name. For example, path "img" with id "a.png" resolves to
        /// &lt;live&gt;/resource/img/a.png. GetFullPath resolves any ".." steps before
        /// isInsideFolder compares the result with the resource root, and a result outside that
        /// root gives a 404. An empty resourceId returns null. The read lock is released in finally
        /// even when reading the file throws.
        /// </summary>
        public HttpResult GetResource(ElectronicDocument record, string resourceId, string path)
        {
            TrimObjectLocker.LockForReading(record);
            try
            {
                if (!string.IsNullOrEmpty(resourceId))
                {
                    string resourcePath = RESOURCE_PATH;
                    if (!string.IsNullOrEmpty(path)) resourcePath = Path.Combine(resourcePath, path);
                    resourcePath = Path.Combine(resourcePath, resourceId);
                    string livePath = _serverPaths.getHtmlLivePath(record.Id, false);
                    string resourceRoot = Path.GetFullPath(Path.Combine(livePath, RESOURCE_PATH));
                    string cachepath = Path.GetFullPath(Path.Combine(livePath, resourcePath));
                    if (!isInsideFolder(resourceRoot, cachepath))
                        return new HttpResult(HttpStatusCode.NotFound, "resource not found");
                    string contenttype = MimeTypes.GetMimeType(cachepath);
                    return new HttpResult(new FileInfo(cachepath).ReadFully(), contenttype);
                }
                return null;
            }
            finally
            {
                TrimObjectLocker.UnlockFromReading(record);
            }
        }

        /// <summary>
        /// Appends exactly one separator to the folder before the case-insensitive prefix test, so
        /// a sibling folder does not match. For example, C:\live\resource becomes
        /// C:\live\resource\, which C:\live\resource\x matches and C:\live\resource2\x does not.
        /// </summary>
        private static bool isInsideFolder(string folder, string file)
        {
            string root = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                          + Path.DirectorySeparatorChar;
            return file.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
