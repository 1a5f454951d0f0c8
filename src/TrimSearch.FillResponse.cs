using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public partial class TrimSearch
    {
        /// <summary>
        /// Adds the search's current object to the response, with the properties the request asks
        /// for.
        /// </summary>
        void FillResponse<R>(ITrimSearch request, SDK.TrimMainObjectSearch uriSearch, TrimMainObjectSearchResponse<R> tmor) where R : ServiceModel.TrimObject
        {
            var tmo = _enumerator.Current as SDK.TrimMainObject;
            var propertyFilter = request as IMainObjectRequest;
            var properties = new PropertyBuilder(tmo, propertyFilter);
            _propertyConverter.PropList.addProperty(request.TrimType, properties);
            tmor.Results.Add((R)_propertyConverter.Convert(tmo, propertyFilter, properties));
        }
    }
}
