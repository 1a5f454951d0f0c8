/*
 * Removes the relationship between the keyword doPost supplies and a related keyword named in the
 * request. SupportedTrimTypes limits this endpoint to Keyword objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Keyword = IXVEVO.GARROLOR.SDK.Keyword;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveKeywordRelationshipService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Keyword };
            }
        }

        public object Post(RemoveKeywordRelationship request)
        {
            return doPost(request, (Keyword trimMainObject) =>
            {
                // A missing relatedKeyword fails first, and the exception names that parameter
                // with a fixed string.
                if (request.relatedKeyword == null)
                {
                    throw new ParameterRequiredException("relatedKeyword");
                }
                if (trimMainObject != null)
                {
                    // The related keyword is found in Database and cast to Keyword. No
                    // relationship type is passed here, unlike the add endpoint.
                    trimMainObject.RemoveRelationship(request.relatedKeyword.FindTrimObject(Database) as Keyword);
                }
            });
        }
    }
}
