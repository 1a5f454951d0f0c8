// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// The stand-in server's document store: the bytes of every checked-in document are kept in a
    /// folder under the temp path, one folder per database id.
    /// </summary>
    internal static class DocumentStore
    {
        static string root(Database database)
        {
            var id = string.Concat((database?.Id ?? string.Empty).Select(c => char.IsLetterOrDigit(c) ? c : '_'));
            return Path.Combine(Path.GetTempPath(), "garrolor-sdk-standin", id.Length == 0 ? "default" : id);
        }

        static string folder(Database database, string name)
        {
            var path = Path.Combine(root(database), name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Copies a file into the store and returns the stored document's id.</summary>
        internal static string Put(Database database, string sourcePath)
        {
            if (string.IsNullOrEmpty(sourcePath) || !File.Exists(sourcePath))
                throw new TrimException("The document " + sourcePath + " does not exist.");
            var id = Guid.NewGuid().ToString("N") + Path.GetExtension(sourcePath);
            File.Copy(sourcePath, Path.Combine(folder(database, "documents"), id));
            return id;
        }

        internal static string PathOf(Database database, string documentId) =>
            string.IsNullOrEmpty(documentId) ? null : Path.Combine(folder(database, "documents"), documentId);

        internal static long SizeOf(Database database, string documentId)
        {
            var path = PathOf(database, documentId);
            return path != null && File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        /// <summary>Where documents are put that are fetched without a path (checkouts, renditions ...).</summary>
        internal static string WorkFolder(Database database, string name) => folder(database, Path.Combine("work", name));

        internal static string Hash(string path)
        {
            using (var sha = SHA1.Create())
            using (var stream = File.OpenRead(path))
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
        }

        /// <summary>True when the hash is the SHA-1, SHA-256 or MD5 of the file, in hex or base 64.</summary>
        internal static bool MatchesHash(string path, string hash)
        {
            var bytes = File.ReadAllBytes(path);
            foreach (HashAlgorithm algorithm in new HashAlgorithm[] { SHA1.Create(), SHA256.Create(), MD5.Create() })
            {
                using (algorithm)
                {
                    var digest = algorithm.ComputeHash(bytes);
                    if (string.Equals(BitConverter.ToString(digest).Replace("-", string.Empty), hash, StringComparison.OrdinalIgnoreCase)
                        || Convert.ToBase64String(digest) == hash)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>A file to be checked in.</summary>
    public class InputDocument
    {
        public InputDocument(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>A hash the document's bytes must match when it is checked in.</summary>
        public string VerificationHash { get; set; }

        /// <summary>The name the document is checked in as (its suggested file name).</summary>
        public string CheckinAs { get; set; }

        public string ConversationId { get; set; }

        /// <summary>The file name the document gets in the record.</summary>
        internal string FileName => System.IO.Path.GetFileName(string.IsNullOrEmpty(CheckinAs) ? Path : CheckinAs);
    }

    /// <summary>Takes the stored document of a record, revision, rendition or approver out of the store.</summary>
    public class ExtractDocument
    {
        readonly Database _database;
        readonly string _documentId;
        readonly string _suggestedName;
        readonly Record _record;

        internal ExtractDocument(Database database, string documentId, string suggestedName, Record record = null)
        {
            _database = database;
            _documentId = documentId;
            _suggestedName = suggestedName;
            _record = record;
            FileName = suggestedName;
        }

        public bool ConvertToHTML { get; set; }
        public string HTMLHeader { get; set; }
        public string HTMLFooter { get; set; }
        public bool ForWebBrowserViewing { get; set; }
        public bool SuppressLastAction { get; set; }
        public bool LogAsViewed { get; set; }

        /// <summary>The name to extract to; after DoExtract into a folder, the full path written.</summary>
        public string FileName { get; set; }

        public string ErrorMessage { get; private set; }

        public long FileSize => DocumentStore.SizeOf(_database, _documentId);

        /// <summary>
        /// Writes the document into the folder (as FileName, or as HTML when ConvertToHTML is set);
        /// with no folder, hands its bytes to the DownloadNotifiers live on the database.
        /// </summary>
        public void DoExtract(string outputFolder, bool overwrite, bool checkOut, string resourceFolder)
        {
            ErrorMessage = null;
            var source = DocumentStore.PathOf(_database, _documentId);
            if (source == null || !File.Exists(source))
            {
                ErrorMessage = "There is no electronic document to extract.";
                return;
            }
            if (outputFolder == null)
            {
                DownloadNotifier.Send(_database, source);
            }
            else
            {
                var name = Path.GetFileName(string.IsNullOrEmpty(FileName) ? _suggestedName : FileName);
                if (ConvertToHTML && !string.Equals(Path.GetExtension(name), ".html", StringComparison.OrdinalIgnoreCase))
                    name = Path.ChangeExtension(name, "html");
                Directory.CreateDirectory(outputFolder);
                if (!string.IsNullOrEmpty(resourceFolder))
                    Directory.CreateDirectory(Path.Combine(outputFolder, resourceFolder));
                var target = Path.Combine(outputFolder, name);
                if (File.Exists(target) && !overwrite)
                {
                    ErrorMessage = "The file " + target + " already exists.";
                    return;
                }
                if (ConvertToHTML)
                    File.WriteAllText(target, asHtml(source));
                else
                    File.Copy(source, target, true);
                FileName = target;
                if (checkOut && _record != null)
                    _record.MarkCheckedOut(target, null);
            }
            if (LogAsViewed && _record != null)
                _record.NotifyViewed();
        }

        string asHtml(string source)
        {
            var ext = Path.GetExtension(source).ToLowerInvariant();
            var body = ext == ".html" || ext == ".htm"
                ? File.ReadAllText(source)
                : "<pre>" + WebUtility.HtmlEncode(File.ReadAllText(source)) + "</pre>";
            return "<html><body>" + HTMLHeader + body + HTMLFooter + "</body></html>";
        }
    }

    /// <summary>
    /// Receives, while it is live, the bytes of the documents extracted without a folder on its
    /// database: the range [start, end) (end -1 for the rest) in chunks of the given size.
    /// </summary>
    public class DownloadNotifier : IDisposable
    {
        static readonly ConditionalWeakTable<Database, List<DownloadNotifier>> s_live = new ConditionalWeakTable<Database, List<DownloadNotifier>>();

        readonly Database _database;
        readonly long _chunkSize;
        readonly long _start;
        readonly long _end;

        public DownloadNotifier(Database database, long chunkSize, long start, long end)
        {
            _database = database;
            _chunkSize = chunkSize;
            _start = start;
            _end = end;
            var live = s_live.GetOrCreateValue(database);
            lock (live)
                live.Add(this);
        }

        public event Action<byte[], long, long, bool> OnChunkAvailable;

        internal static void Send(Database database, string path)
        {
            List<DownloadNotifier> live;
            if (database == null || !s_live.TryGetValue(database, out live))
                return;
            DownloadNotifier[] notifiers;
            lock (live)
                notifiers = live.ToArray();
            var bytes = File.ReadAllBytes(path);
            foreach (var notifier in notifiers)
                notifier.send(bytes);
        }

        void send(byte[] bytes)
        {
            var handler = OnChunkAvailable;
            if (handler == null)
                return;
            long end = _end < 0 || _end > bytes.Length ? bytes.Length : _end;
            long size = _chunkSize > 0 ? _chunkSize : Math.Max(1, end - _start);
            for (long pos = _start; pos < end; pos += size)
            {
                long length = Math.Min(size, end - pos);
                var chunk = new byte[length];
                Array.Copy(bytes, pos, chunk, 0, length);
                handler(chunk, pos, length, pos + length >= end);
            }
        }

        public void Dispose()
        {
            List<DownloadNotifier> live;
            if (s_live.TryGetValue(_database, out live))
                lock (live)
                    live.Remove(this);
        }
    }
}
