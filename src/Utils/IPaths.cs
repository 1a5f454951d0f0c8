/*
 * Names the kinds of cache folder and declares a contract that resolves the work, cache, live,
 * preview, template and report paths.
 */
namespace IXVEVO.GARROLOR.Service.Utils
{
    public enum CachePaths
    {
        htmlArchive = 1,
        html = 2,
        cshtml = 3,
        /// <summary>
        /// reports has the same value as cshtml, so getCachePath cannot tell them apart.
        /// </summary>
        reports = CachePaths.cshtml,
        uploadPath = 4
    }

    public interface IPaths
    {
        string WorkPath { get; }

        string getCachePath(CachePaths cachePaths);
        string getHtmlLivePath(string recordId, bool createFolder = true);
        string getHtmlPreviewPath(long recordUri, long locationUri, bool createFolder = true);
        string getHtmlTemplatePath(string fileName);
        string getHtmlReportPath();
    }
}
