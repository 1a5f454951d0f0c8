/*
 * Holds one temporary file path and deletes the file on Dispose when auto delete is on. The
 * IHttpFile constructor writes an upload to a new GUID name in the work folder and uses that path
 * as it is. A path given to the other constructor is treated as relative to a base folder and must
 * pass checkPath before Path resolves it or Dispose deletes it. AllowRootedPath skips these checks
 * in Path, which then returns the stored path unchanged. The resolved path is kept after its first
 * success, and after Dispose, Path throws unless a path was kept or rooted paths are allowed.
 */
using System;
using System.IO;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;
using ServiceStack.Logging;
using ServiceStack.Text;
using ServiceStack.Web;
using IXVEVO.GARROLOR.Service.Utils;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    ///     Used to manage temporary files
    /// </summary>
    public sealed class TempFile : IDisposable
    {
        /// <summary>
        /// Top-level folder for per-user files; when a user is known, a relative path under it must
        /// continue with that user's Uri folder.
        /// </summary>
        internal const string USER_FOLDER = "ForUser";
        private string path;
        private string _basePath;
        private string _fullPath;
        private bool _allowRootedPath;
        private Location _forUser;

        /// <summary>
        /// The chained constructor turns auto delete on with no base folder. Setting _fileUpload to
        /// false afterwards makes checkPath pass and Path return the GUID path unchanged, so the
        /// upload is copied straight there. For example, an upload named scan.pdf is stored as
        /// &lt;workPath&gt;/&lt;new guid&gt;.pdf.
        /// </summary>
        public TempFile(string workPath, IHttpFile file)
            : this(System.IO.Path.Combine(workPath, Guid.NewGuid().ToString() + new FileInfo(file.FileName).Extension), true,
                   null, null)
        {
            _fileUpload = false;
            using (Stream stream = File.Create(Path))
            {
                file.InputStream.CopyTo(stream);
            }
            OriginalFile = file;
        }

        /// <summary>
        ///     This is used in short lived operations, where the temp file is disposed immediately afterwards and not subsequntly used by
        ///     TRIM by reference .
        /// </summary>
        /// <param name="path"></param>
        /// <param name="autoDelete"></param>
        public TempFile(string path, bool autoDelete, string basePath, Location forUser)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            _forUser = forUser;
            _basePath = basePath;
            this.path = path;
            _autoDelete = autoDelete;
        }

        /// <summary>
        /// After this call, Path returns the stored path without checks or a base folder; Dispose
        /// still runs checkPath before it deletes.
        /// </summary>
        public void AllowRootedPath()
        {
            _allowRootedPath = true;
        }

        public IHttpFile OriginalFile { get; private set; }

        private bool _autoDelete = true;

        private bool _fileUpload = true;

        /// <summary>
        /// Uploads skip every check. Otherwise basePath must exist, rooted paths fail, and a
        /// relative path fails on a wrong user folder or on any parent step written with either
        /// slash.
        /// </summary>
        private bool checkPath(string basePath, string file)
        {
            if (_fileUpload)
            {
                // Backslashes are read as this platform's separator, so the checks below see the folders.
                file = file.Replace('\\', System.IO.Path.DirectorySeparatorChar);
                if (Directory.Exists(basePath))
                {
                    if (file.StartsWith(USER_FOLDER + System.IO.Path.DirectorySeparatorChar)
                        && _forUser != null && !file.StartsWith(System.IO.Path.Combine(USER_FOLDER, _forUser.Uri.ToString()) + System.IO.Path.DirectorySeparatorChar))
                    {
                        return false;
                    }

                    if (!System.IO.Path.IsPathRooted(file))
                    {
                        string[] split = file.Split(System.IO.Path.DirectorySeparatorChar);
                        long folder = 0;
                        if (long.TryParse(split[0], out folder) && (_forUser == null || folder != _forUser.Uri))
                        {
                            return false;
                        }
                        if (!file.Contains(@"..\") && !file.Contains(@"../")) return true;
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        public string Path
        {
            get
            {
                // A path resolved once is returned from then on without being checked again, even
                // after Dispose.
                if (!string.IsNullOrEmpty(_fullPath)) return _fullPath;

                if (_allowRootedPath) return path;

                if (path == null)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                if (checkPath(_basePath, path))
                {
                    // Only checked relative paths are joined to the base folder and kept; upload
                    // paths are returned as stored on every call.
                    if (_fileUpload)
                    {
                        _fullPath = System.IO.Path.Combine(_basePath, path);
                        return _fullPath;
                    }
                    return path;
                }
                throw new ApplicationException("File path invalid.");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deletion happens only on the managed path, and the finalizer does nothing. The file is
        /// deleted only when auto delete is on and the path still passes checkPath, and a failure
        /// is logged rather than thrown. The path is cleared either way, so a second Dispose skips
        /// deletion. The upload's input stream is disposed and the reference is dropped.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (path != null)
                {
                    try
                    {
                        if (_autoDelete)
                        {
                            if (checkPath(_basePath, path))
                                File.Delete(Path);
                        }
                    }
                    catch (Exception e)
                    {
                        LogManager.GetLogger(typeof (TempFile)).ErrorFormat("Unable to auto delete temp file. {0}", e.Message);
                    }
                    path = null;
                }

                if (OriginalFile != null && OriginalFile.InputStream != null)
                {
                    OriginalFile.InputStream.Dispose();
                    OriginalFile = null;
                }
            }
        }

        ~TempFile()
        {
            Dispose(false);
        }
    }
}
