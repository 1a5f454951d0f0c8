using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Endpoint that clears a field definition's use for the target named in the request; it
    /// accepts only FieldDefinition objects.
    /// </summary>
    public class RemoveIsUsedForService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.FieldDefinition };
            }
        }

        public object Post(RemoveIsUsedFor request)
        {
            return doPost(request, (FieldDefinition fieldDef) =>
            {
                // Passing false removes the usage, where true would set it.
                request.IsUsedFor(fieldDef, false);
            });
        }
    }
}
