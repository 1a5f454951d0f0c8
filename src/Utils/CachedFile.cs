/*
 * Describes one file or directory found in the cache, by its full path in Name, its sizes and
 * times, and whether it is a directory. It can also test whether a directory is empty and delete
 * the entry.
 */
using System;
using IXVEVO.GARROLOR.ServiceModel;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using ServiceStack;
using ServiceStack.Logging;
using ServiceStack.Text;
using ServiceStack.Web;
namespace IXVEVO.GARROLOR.Service.Utils
{
    public class CachedFile : ICachedFile
    {
        protected static readonly ILog Log = LogManager.GetLogger(typeof (CachedFile));

        public DateTime Created { get; set; }
        public DateTime LastAccessed { get; set; }
        public bool IsDirectory { get; set; }
        public long Length { get; set; }
        public string Name { get; set; }
        public string CleanName
        {
            // Gives the path with forward slashes, for example a\b.html becomes a/b.html.
            get { return Name.Replace("\\", "/"); }
        }

        public bool DirectoryIsEmpty
        {
            get
            {
                // Enumerates Name as a directory, so it only makes sense when IsDirectory is true.
                return !Directory.EnumerateFileSystemEntries(Name).Any();
            }
        }

        public void Delete()
        {
            if(IsDirectory)
            {
                // The recursive flag removes the directory even when it still has contents.
                Directory.Delete(Name,true);
            }
            else
            {
                File.Delete(Name); 
            }
        }
    }
}
