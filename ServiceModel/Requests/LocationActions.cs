/*
 * Declares the POST action requests on locations, and one on a location's email address child. The
 * base constructor takes TrimType from the first route segment, Location or LocationEAddress, and
 * {Id} names the object. The other properties come from the body. Unlike the others,
 * SetEmailAddress declares no IReturn, so a typed client must name its response type.
 */
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    [Route("/Location/{Id}/AddRelationship", "POST")]
    [MainActionRoute]
    public class AddRelationship : BaseMainObjectMethod, IReturn<LocationsResponse>
    {
        public LocationRef RelatedLocation { get; set; }

        public SDK.LocRelationshipType RelationshipType { get; set; }

        public bool MakeThisTheDefaultRelationship { get; set; }
    }

    [Route("/Location/{Id}/Deactivate", "POST")]
    [MainActionRoute]
    public class Deactivate : BaseMainObjectMethod, IReturn<LocationsResponse>
    {
    }

    [Route("/Location/{Id}/RemoveAllRelationships", "POST")]
    [MainActionRoute]
    public class RemoveAllRelationships : BaseMainObjectMethod, IReturn<LocationsResponse>
    {
    }

    [Route("/Location/{Id}/RemoveRelationship", "POST")]
    [MainActionRoute]
    public class RemoveRelationship : BaseMainObjectMethod, IReturn<LocationsResponse>
    {
        public LocationRef RelatedLocation { get; set; }
    }

    /// <summary>
    /// Differs from RemoveRelationship by also taking a LocRelationshipType along with the related
    /// location.
    /// </summary>
    [Route("/Location/{Id}/RemoveRelationshipByType", "POST")]
    [MainActionRoute]
    public class RemoveRelationshipByType : BaseMainObjectMethod, IReturn<LocationsResponse>
    {
        public LocationRef RelatedLocation { get; set; }

        public SDK.LocRelationshipType relationshipType { get; set; }
    }

    [Route("/Location/{Id}/SetPermission", "POST")]
    [MainActionRoute]
    public class SetPermission : BaseMainObjectMethod, IReturn<LocationsResponse>
    {
        /// <summary>
        /// Permission names one SDK.UserPermissions value, and TurnOn chooses between setting and
        /// clearing it, false when not posted.
        /// </summary>
        public SDK.UserPermissions Permission { get; set; }

        public bool TurnOn { get; set; }
    }

    [Route("/LocationEAddress/{Id}/SetEmailAddress", "POST")]
    [MainActionRoute]
    public class SetEmailAddress : BaseMainObjectMethod
    {
        public string EmailAddressString { get; set; }

        public string EmailName { get; set; }

        public SDK.EmailAddressType EmailAddressType { get; set; }
    }
}
