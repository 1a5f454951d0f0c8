using System.Collections.Generic;
using System.Runtime.Serialization;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The answer of a check, with the reason when it is false.</summary>
    [DataContract]
    public class BooleanWithReason
    {
        [DataMember]
        public bool Value { get; set; }

        [DataMember]
        public string Reason { get; set; }

        public static explicit operator BooleanWithReason(bool value)
        {
            return new BooleanWithReason { Value = value };
        }

        public static implicit operator bool(BooleanWithReason value)
        {
            return value != null && value.Value;
        }
    }

    /// <summary>The icon of an object.</summary>
    [DataContract]
    public class TrimIcon
    {
        [DataMember]
        public SDK.TrimIcons Id { get; set; }

        [DataMember]
        public string FileType { get; set; }

        [DataMember]
        public bool IsFileTypeIcon { get; set; }

        [DataMember]
        public bool IsInternalIcon { get; set; }

        [DataMember]
        public bool IsValid { get; set; }
    }

    /// <summary>For each kind of disposal, whether a record may be disposed of that way.</summary>
    public class DisposalTypesDictionary : Dictionary<SDK.DisposalType, BooleanWithReason> { }

    /// <summary>The permissions a location has.</summary>
    public class PermissionsDictionary : Dictionary<UserPermissions, bool> { }

    /// <summary>Names the object (and child object) a property value is read from.</summary>
    public interface IPropertyInjector
    {
        ITrimObject TrimObject { get; }

        /// <summary>The child of TrimObject the value belongs to, or null for TrimObject's own value.</summary>
        TrimChildObject ChildObject { get; }
    }

    // The parameters custom properties read from the query string, by their keys.

    /// <summary>The parameters of the CanMakeInactive property.</summary>
    [DataContract]
    public class CanMakeInactiveParameters
    {
        /// <summary>The date the record would be made inactive on.</summary>
        [DataMember(Name = "CanMakeInactive_NewInactiveDate")]
        public TrimDateTime NewInactiveDate { get; set; }
    }

    /// <summary>The parameters of the ContentRemovals property.</summary>
    [DataContract]
    public class ContentRemovalsParameters
    {
        /// <summary>Removals since this date are listed.</summary>
        [DataMember(Name = "ContentRemovals_AfterThisDate")]
        public TrimDateTime AfterThisDate { get; set; }
    }

    /// <summary>The parameters of the EnabledCommandIds property.</summary>
    [DataContract]
    public class CommandsIdsEnabledParameters
    {
        /// <summary>The Uris of the selected objects, comma separated.</summary>
        [DataMember(Name = "cid_SelectedIds")]
        public string SelectedIds { get; set; }
    }

    /// <summary>The parameters of the EnabledActionCommandIds property.</summary>
    [DataContract]
    public class EnabledActionCommandIdsParameters
    {
        /// <summary>The Uri of the record action the commands apply to.</summary>
        [DataMember(Name = "EnabledActionCommandIds_SelectedRecordAction")]
        public long SelectedRecordAction { get; set; }
    }

    /// <summary>The parameters of the DataEntryFormDefinition property.</summary>
    [DataContract]
    public class DataEntryXmlParameters
    {
        /// <summary>An uploaded form definition to set on a record type.</summary>
        [DataMember(Name = "RecordTypeDataEntryForm_FromFileName")]
        public string FromFileName { get; set; }

        /// <summary>The classification whose form a record type's form is read with.</summary>
        [DataMember(Name = "RecordClassification")]
        public string RecordClassification { get; set; }
    }

    /// <summary>The parameters of the TextPage property (it takes none).</summary>
    [DataContract]
    public class TextPageParameters { }

    /// <summary>The parameters of the RecordDataEntryForm property (it takes none).</summary>
    [DataContract]
    public class RecordDataEntryFormParameters { }
}
