using System.Collections.Generic;

namespace IXVEVO.GARROLOR.Service
{
    public abstract partial class BaseChildCollectionCustomProperty
    {
        /// <summary>
        /// The main object's children of ChildType as models, with the properties the request asks
        /// for its children; PropList keeps the property names used.
        /// </summary>
        protected List<T> getChildCollection<T>(SDK.TrimObject tmo, SDK.Database database, ServiceModel.IMainObjectRequest request) where T : ServiceModel.TrimObject
        {
            var childRequest = request.makeChildRequest(ChildType);
            // The model class is T (e.g. RecordKeyword for a record's Keyword list).
            childRequest.TrimType = ((ServiceModel.TrimObject)System.Activator.CreateInstance(typeof(T))).TrimType;
            var converter = new PropertyConverter(database);
            var results = new List<T>();
            foreach (SDK.TrimChildObject child in (tmo as SDK.TrimMainObject).GetChildObjectList((SDK.BaseObjectTypes)ChildType))
            {
                var properties = new PropertyBuilder(child, childRequest);
                converter.PropList.addProperty(ChildType, properties);
                results.Add((T)converter.Convert(child, childRequest, properties));
            }
            PropList = converter.PropList;
            return results;
        }
    }
}
