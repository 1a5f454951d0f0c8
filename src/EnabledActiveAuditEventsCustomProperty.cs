/*
 * Lists the audit events enabled for a record type. Every value of the Events enumeration is
 * tested against the record type, and those that pass are returned as an array.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{

    [ServiceStack.Api("A list of Audit Events that should be logged in the audit log for Records of this type.")]
    public class EnabledActiveAuditEventsCustomProperty : BaseCustomProperty
    {

        public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {


            RecordType rectype = tmo as RecordType;

            List<Events> enabledEventList = new List<Events>();
            // Enum.GetValues returns values sorted by their underlying numbers, so the array
            // follows numeric event order rather than declaration order.
            foreach (Events evt in System.Enum.GetValues(typeof(Events)))
            {
               if (rectype.IsActiveAuditEventEnabled(evt))
               {
                   enabledEventList.Add(evt);
               }

            }

            return enabledEventList.ToArray();

        }

        public override string PropertyName
        {
            get { return "EnabledActiveAuditEvents"; }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is RecordType;
        }

        public override System.Type Parameters
        {
            get { return null; }
        }



    }
}
