/*
 * Adds a location type to, or drops it from, the valid types of a definition. Post passes locType
 * and includeThisType to SetValidLocationType on the FieldDefinition that doPost supplies, and
 * SupportedTrimTypes lists QualifierDef.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;

namespace IXVEVO.GARROLOR.Service
{
    public class SetValidLocationTypeService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.QualifierDef };
            }
        }

        public object Post(SetValidLocationType request)
        {
            return doPost(request, (FieldDefinition trimMainObject) =>
            {
                if (trimMainObject != null)
                {
                    // includeThisType true includes locType and false excludes it. Nothing is
                    // called when the object is null.
                    trimMainObject.SetValidLocationType(request.locType, request.includeThisType);
                }
            });
        }
    }
}
