/*
 * Reports whether an object's document converts to non-empty HTML, as a boolean with an optional
 * reason. A document builder, overridable through getDocBuilder, renders the object as an
 * electronic document. Any exception becomes the reason and leaves the value false.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service.Utils;
using System.IO;

namespace IXVEVO.GARROLOR.Service
{
    [ServiceStack.Api("Will this document be successfully converted to Html.")]
    public class HasValidHtmlCustomProperty : BaseCustomProperty
    {

        /// <summary>
        /// Virtual so a subclass can supply another builder; the default one is built from a
        /// CachePath made of the server work path and the application root path.
        /// </summary>
        protected virtual IDocumentBuilder getDocBuilder(Database database)
        {
          return new DocumentBuilder(database, new CachePath(TrimApplication.WebServerWorkPath, System.Web.HttpRuntime.AppDomainAppPath));
        }

        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            ServiceModel.BooleanWithReason rtnVal = new ServiceModel.BooleanWithReason() { Value = false };
            // where tmo is a RecordRenditionUri is has no cache, properties or other attributes, so assume success
            if ((tmo is Record && ((Record)tmo).IsElectronic) || IsUsedFor(tmo, null))
                try
                {
                    var docBuilder = getDocBuilder(database);
                    docBuilder.BypassLogging = true;

                    // Bitmask types can't be converted to HTML. Ref TF-11216
                    // We are just going to check the output contains something.
                    var output = docBuilder.GetHtmlString(new ElectronicDocument(tmo), string.Format("{0}/File/resource", tmo.Uri));
                    // Only a non-empty string counts, so an empty result gives false with no
                    // reason set.
                    rtnVal.Value = output.Length > 0;
                }
                catch (Exception ex)
                {
                    // The exception message becomes the reason, and Value stays false as
                    // initialised.
                    rtnVal.Reason = ex.Message;
                }

            return rtnVal;
        }

        public override bool ReadOnly { get { return true; } }

        public override string PropertyName
        {
            get { return "HasValidHtml"; }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return (tmo is Record || tmo is RecordRendition || tmo is RecordRevision);
        }

        public override System.Type Parameters
        {
            get { return null; }
        }

    }
}
