/*
 * Marks a record type as using a user field. The callback hands the RecordType to the request's
 * SetUserFieldUsage with true, and only RecordType objects are accepted.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;

namespace IXVEVO.GARROLOR.Service
{
    public class SetUsesFieldService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.RecordType };
            }
        }

        public object Post(SetUsesField request)
        {
            return doPost(request, (RecordType recType) =>
            {
                // The request object does the update. RemoveUsesFieldService passes false here
                // instead.
                request.SetUserFieldUsage(recType, true);
            });
        }
    }
}
