/*
 * Checks that CachePath puts the html, reports and htmlArchive cache folders straight under the
 * work path, whose trailing backslash adds no second separator, and page templates under the site
 * path's html folder.
 */
using IXVEVO.GARROLOR.Service.Utils;
using Xunit;

namespace IXVEVO.GARROLOR.Service.Tests
{
    public class CachePathTests
    {
        [Fact]
        public void CacheFoldersLieUnderTheWorkPath()
        {
            var paths = new CachePath(@"C:\work\", @"C:\site");
            Assert.Equal(@"C:\work\htmlLive", paths.getCachePath(CachePaths.html));
            Assert.Equal(@"C:\work\htmlReports", paths.getCachePath(CachePaths.reports));
            Assert.Equal(@"C:\work\htmlArchive", paths.getCachePath(CachePaths.htmlArchive));
            Assert.Equal(@"C:\site\html\view.html", paths.getHtmlTemplatePath("view"));
        }
    }
}
