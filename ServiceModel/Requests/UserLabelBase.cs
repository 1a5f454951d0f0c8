namespace IXVEVO.GARROLOR.ServiceModel.Types
{
    /// <summary>
    /// The base of the requests that apply or detach user labels: without labels named, the
    /// favorites label of FavoriteType (Default when not given) is used.
    /// </summary>
    public class UserLabelBase : BaseMainObjectMethod
    {
        public FavoriteType? FavoriteType { get; set; }
    }
}
