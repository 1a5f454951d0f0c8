using System.Runtime.Serialization;
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The version of the records server's software.</summary>
    [DataContract]
    public class VersionResponse
    {
        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string SoftwareVersion { get; set; }

        [DataMember]
        public ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>The outcome of a bulk load: the totals of its run.</summary>
    [DataContract]
    public class BulkLoaderResponse
    {
        [DataMember]
        public OriginHistory History { get; set; }

        [DataMember]
        public ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>A set of user options.</summary>
    [DataContract]
    public class UserOptionsResponse
    {
        [DataMember]
        public IUserOptions UserOptions { get; set; }

        [DataMember]
        public ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>Property and field definitions.</summary>
    [DataContract]
    public class PropertyOrFieldDefDetailsResponse
    {
        public PropertyOrFieldDefDetailsResponse()
        {
            PropertiesAndFields = new PropertyOrFieldDefList();
        }

        [DataMember]
        public PropertyOrFieldDefList PropertiesAndFields { get; set; }

        [DataMember]
        public ResponseStatus ResponseStatus { get; set; }
    }
}
