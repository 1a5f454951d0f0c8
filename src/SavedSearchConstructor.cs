/*
 * Creates a new SDK saved search for the object type named in the service-model saved search,
 * making it a grouping search when IsGrouping is set.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class SavedSearchConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.SavedSearch;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            ServiceModel.SavedSearch TrimSavedSearch = trimObject as ServiceModel.SavedSearch;

            // A missing object type and an explicit Unknown are both rejected with a plain
            // ArgumentException.
            if (TrimSavedSearch.ObjectType != null && TrimSavedSearch.ObjectType != ServiceModel.BaseObjectTypes.Unknown)
            {
                // An IsGrouping of true creates a grouping search.
                if (TrimSavedSearch.IsGrouping) return new SDK.SavedSearch(database, (BaseObjectTypes)TrimSavedSearch.ObjectType.Value.Value, true);
                // A false IsGrouping uses the constructor without the grouping flag.
                return new SDK.SavedSearch(database, (BaseObjectTypes)TrimSavedSearch.ObjectType.Value.Value);
            }
            else
            {
                throw new ArgumentException("Object type not found");
            }
        }
    }
}
