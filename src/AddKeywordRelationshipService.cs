/*
 * Links the keyword that doPost supplies to a second keyword named in the request, using the
 * relationship type given in the request. SupportedTrimTypes limits this endpoint to Keyword
 * objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Keyword = IXVEVO.GARROLOR.SDK.Keyword;

namespace IXVEVO.GARROLOR.Service
{
    public class AddKeywordRelationshipService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // This is the only accepted type, and a new array is returned on each read.
                return new BaseObjectTypes[] { BaseObjectTypes.Keyword };
            }
        }

        public object Post(AddKeywordRelationship request)
        {
            return doPost(request, (Keyword trimMainObject) =>
            {
                // A missing related keyword fails before the activity check, naming the missing
                // parameter.
                if (request.relatedKeyword == null)
                {
                    throw new ParameterRequiredException("relatedKeyword");
                }
                if (trimMainObject != null)
                {
                    // The related keyword is found in Database through FindTrimObject and cast
                    // with as. A found object that is not a Keyword therefore reaches
                    // AddRelationship as null rather than causing a cast exception.
                    trimMainObject.AddRelationship(request.relatedKeyword.FindTrimObject(Database) as Keyword, request.relationshipType);
                }
            });
        }
    }
}
