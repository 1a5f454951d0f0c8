using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// For the HTML exercise - placing this interface here so it can be used in the infrastructure
    /// for working with html.
    /// Note that like all these things it takes the record as a parameter.
    /// 
    /// </summary>
    public interface IDocumentBuilder
    {
        /// <summary>
        /// The resource path places the html's resources, and each result is tied to one record.
        /// </summary>
        string GetHtmlString(ElectronicDocument record, string resourcePath);
        HttpResult GetResource(ElectronicDocument record, string resourceId, string path);
        /// <summary>
        /// For services like grabbing thumbnails, we don't want to log - this is a single lodge point
        /// for this service, the main impact of which is to speed up the lookups
        /// </summary>
        bool BypassLogging { get; set; }
    }
}
