using System;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Applies to records only; the getter always returns null, so any text must come from
    /// elsewhere.
    /// </summary>
    [Api(Description = "If the document is a text document (e.g. .txt or .log) then this will contain the text source of the document.")]
    public class TextPageCustomProperty : BaseCustomProperty
    {
        /// <summary>
        /// Always returns null regardless of the object or request.
        /// </summary>
        public override object GetProperty(SDK.TrimObject tmo, Database database, IMainObjectRequest request)
        {
            return null;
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
