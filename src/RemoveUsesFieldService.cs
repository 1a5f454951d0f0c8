/*
 * Clears a record type's use of a user field. The callback hands the RecordType to the request's
 * own SetUserFieldUsage with false, and only RecordType objects are accepted.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using RecordType = IXVEVO.GARROLOR.SDK.RecordType;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveUsesFieldService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.RecordType };
            }
        }

        public object Post(RemoveUsesField request)
        {
            return doPost(request, (RecordType recType ) =>
            {
                // The request object does the work here. SetUsesFieldService makes this same call
                // with true.
                request.SetUserFieldUsage(recType, false);
            });
        }
    }
}
