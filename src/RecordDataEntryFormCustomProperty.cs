/*
 * Declares the "RecordDataEntryForm" property for check-in styles, with
 * RecordDataEntryFormParameters as its parameter type. GetProperty itself returns null.
 */
using System;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
    [Api(Description = "Model representing the data entry form for a new Record created from this style.")]
    public class RecordDataEntryFormCustomProperty: BaseCustomProperty
    {
        public override object GetProperty(SDK.TrimObject tmo, Database database, IMainObjectRequest request)
        {
            // No value is produced here for any check-in style.
            return null;
        }

        public override string PropertyName
        {
			get { return "RecordDataEntryForm"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
        {
            return tmo is SDK.CheckinStyle;
        }

        public override Type Parameters
        {
			get { return typeof (IXVEVO.GARROLOR.ServiceModel.RecordDataEntryFormParameters); }
		}
	}
}
