using System.Collections.Generic;
using System.Runtime.Serialization;
using IXVEVO.GARROLOR.ServiceModel.DataModel.Core;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>An object's access control: one profile per function of its function enumeration, by function name.</summary>
    [DataContract]
    public class TrimAccessControlList
    {
        public TrimAccessControlList()
        {
            FunctionProfiles = new Dictionary<string, TrimAccessControlFunction>();
        }

        /// <summary>The enumeration whose values are the functions (for a record, its record functions).</summary>
        [DataMember]
        public SDK.AllEnumerations FunctionEnum { get; set; }

        [DataMember]
        public Dictionary<string, TrimAccessControlFunction> FunctionProfiles { get; set; }
    }

    /// <summary>An object's security: its level and caveats.</summary>
    [DataContract]
    public class TrimSecurityProfile
    {
        public TrimSecurityProfile()
        {
            Caveats = new List<SecurityCaveatRef>();
        }

        [DataMember]
        public bool? AlwaysHighest { get; set; }

        [DataMember]
        public string AsString { get; set; }

        [DataMember]
        public string AsEmailString { get; set; }

        [DataMember]
        public SecurityLevelRef SecurityLevel { get; set; }

        [DataMember]
        public List<SecurityCaveatRef> Caveats { get; set; }
    }
}

namespace IXVEVO.GARROLOR.ServiceModel.DataModel.Core
{
    /// <summary>The access given for one function: a setting, and the locations of a custom setting.</summary>
    [DataContract]
    public class TrimAccessControlFunction
    {
        public TrimAccessControlFunction()
        {
            AccessLocations = new List<LocationRef>();
        }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string AsString { get; set; }

        [DataMember]
        public AccessControlSettings Setting { get; set; }

        [DataMember]
        public SDK.AccessControlReferenceStyle ReferenceStyle { get; set; }

        [DataMember]
        public List<LocationRef> AccessLocations { get; set; }
    }
}
