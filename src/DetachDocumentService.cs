/*
 * Detaches the document from a record. Post passes doPost a callback that calls DetachDocument on
 * the record, and SupportedTrimTypes names Record as the only accepted type.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class DetachDocumentService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Record };
            }
        }

        public object Post(DetachDocument request)
        {
            // The explicit type argument Record sets the callback's parameter type, because the
            // lambda parameter itself is written without a type.
            return doPost<Record>(request, record =>
            {
                record.DetachDocument();
            });
        }
    }
}
