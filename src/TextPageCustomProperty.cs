using System;
using System.IO;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Applies to records only; the text of a text document, otherwise null.
    /// </summary>
    [Api(Description = "If the document is a text document (e.g. .txt or .log) then this will contain the text source of the document.")]
    public class TextPageCustomProperty : BaseCustomProperty
    {
        /// <summary>
        /// Extracts the record's document and reads it when it is a text document; otherwise null.
        /// </summary>
        public override object GetProperty(SDK.TrimObject tmo, Database database, IMainObjectRequest request)
        {
            var record = (SDK.Record)tmo;
            if (!record.IsElectronic || !(record.GetMimeType().StartsWith("text/") || record.Extension.Equals("log", StringComparison.OrdinalIgnoreCase)))
                return null;
            string path = record.GetDocument(Path.Combine(TrimApplication.WebServerWorkPath, Guid.NewGuid() + "." + record.Extension), false);
            try { return File.ReadAllText(path); }
            finally { File.Delete(path); }
        }

        public override string PropertyName
        {
			get { return "TextPage"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
        {
            return tmo is SDK.Record;
        }

        public override Type Parameters
        {
			get { return typeof (IXVEVO.GARROLOR.ServiceModel.TextPageParameters); }
		}
	}
}
