/*
 * Works out folder paths for cached HTML output from a base work path and the application path.
 * getCachePath maps each CachePaths value to a subfolder of the work path. The upload path is the
 * exception, because it comes from the service defaults. The other methods add a record id, a
 * fresh GUID, or a location and record URI. Most of them create the folder as they go, so callers
 * get a path that already exists.
 */
using System;
using IXVEVO.GARROLOR.SDK;
namespace IXVEVO.GARROLOR.Service.Utils
{
    public class CachePath : IPaths
    {
        private string _baseWorkPath;  // _work directory
        private string _baseServerPath; // apppath
        public CachePath(string baseWorkPath, string baseServerPath)
        {
            _baseWorkPath = baseWorkPath;
            _baseServerPath = baseServerPath;
        }

        public string WorkPath
        {
            get
            {
                return _baseWorkPath;
            }
        }
        /// <summary>
        /// Maps html to htmlLive, cshtml to htmlReports and every other value except uploadPath to
        /// htmlArchive. For example, a work path of C:\work\ with html gives C:\work\htmlLive.
        /// </summary>
        public string getCachePath(CachePaths cachePaths)
        {

            if(cachePaths == CachePaths.uploadPath)
            {
                return IXVEVO.GARROLOR.Web.Configuration.ServiceDefaults.Instance.UploadBasePath;
            }
            string subPath = "htmlArchive";
            if (cachePaths == CachePaths.html)
            {
                subPath = "htmlLive";
            }
            else if (cachePaths == CachePaths.cshtml)
            {
                subPath = "htmlReports";
            }

            // Trailing backslashes are trimmed so that exactly one separator sits between the base
            // and the subfolder.
            return string.Format(@"{0}\{1}",_baseWorkPath.TrimEnd(new char[] { '\\' }), subPath);
        }

        public string getHtmlLivePath(string recordId, bool createFolder = true)
        {
            string cachePath = getCachePath(CachePaths.html);
            // The result ends with a backslash, so callers can append a file name directly.
            string returnVal = string.Format(@"{0}\{1}\", cachePath, recordId);

                if (createFolder)
                {
                    System.IO.Directory.CreateDirectory(returnVal);
                }
         
            return returnVal;
        }

        public string getHtmlReportPath()
        {
            string cachePath = getCachePath(CachePaths.cshtml);
            // A new GUID folder for each call keeps concurrent reports from overwriting each
            // other's report.html.
            string reportPath = Guid.NewGuid().ToString();
            string fileUri = string.Format(@"{0}\{1}\report.html", cachePath, reportPath);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileUri));
            // The images folder is created next to report.html, so images written for a report
            // have a place to go.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileUri), "images"));
            return fileUri;
        }

        public string getHtmlTemplatePath(string fileName)
        {
            // Only builds the path. It neither checks the file nor creates any folder.
            return string.Format(@"{0}\html\{1}.html", _baseServerPath, fileName);
        }

        public string getHtmlPreviewPath(long recordUri, long locationUri, bool createFolder = true)
        {
            // No separator is put between the work path and htmlpreview, so this expects
            // _baseWorkPath to end with a backslash. The location URI comes before the record URI.
            string returnVal = string.Format(@"{0}htmlpreview\{1}\{2}\", _baseWorkPath, locationUri, recordUri);
            if (createFolder)
            {

                System.IO.Directory.CreateDirectory(returnVal);
                
            }
            return returnVal;
        }
    }
}
