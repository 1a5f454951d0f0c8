namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>Which object types a request for object definitions covers.</summary>
    public enum TrimObjectType
    {
        All,
        /// <summary>The main (not child) object types.</summary>
        Primary,
        Main = Primary,
        Searchable,
        /// <summary>The object types a user keeps settings (search defaults ...) for.</summary>
        UserSetting,
        Core = UserSetting,
        Container = UserSetting,
    }

    /// <summary>The definitions of object types: one type (TrimType), else all types of ObjectType.</summary>
    public class ObjectDefDetails
    {
        public BaseObjectTypes TrimType { get; set; }

        public TrimObjectType? ObjectType { get; set; }

        public bool IncludeDataEntryForms { get; set; }

        /// <summary>Build the data entry forms in their simple style.</summary>
        public bool SimpleForm { get; set; }

        public bool IncludeDefaultSearchForms { get; set; }
    }

    /// <summary>The items of enumerations.</summary>
    public class EnumItemDetails
    {
        public AllEnumerations[] Enums { get; set; }

        /// <summary>Leave out custom values that were never edited.</summary>
        public bool ExcludeUneditedCustomValues { get; set; }
    }

    /// <summary>Which property and field definitions a definition fetch returns.</summary>
    public enum PropertyOrFieldDefType
    {
        /// <summary>The object type's default properties.</summary>
        Default,
    }

    /// <summary>The definitions of properties and fields of an object type: the ones named, else a set of them.</summary>
    public class PropertyOrFieldDefDetails
    {
        public BaseObjectTypes TrimType { get; set; }

        /// <summary>The properties and fields to return, by name.</summary>
        public string[] GetProperties { get; set; }

        public PropertyOrFieldDefType Get { get; set; }

        /// <summary>The Uri of the object the definitions are for, 0 for none.</summary>
        public long ForObject { get; set; }
    }

    /// <summary>A change to the property and field definitions the client keeps (see PropertyOrFieldDefFetch.Update).</summary>
    public class PropertyOrFieldDefUpdate
    {
        public BaseObjectTypes TrimType { get; set; }

        /// <summary>The properties and fields chosen, by Id.</summary>
        public PropertyOrFieldDefList PropertiesAndFields { get; set; }
    }

    /// <summary>The document of a child object of a record (a rendition ...).</summary>
    public class ChildDownload
    {
        /// <summary>The record's Uri.</summary>
        public string Id { get; set; }

        public BaseObjectTypes TrimChildType { get; set; }

        public long ChildUri { get; set; }
    }

    /// <summary>The deletion of one main object.</summary>
    public class DeleteMainObject : BaseMainObjectMethod
    {
    }

    /// <summary>What a download path names.</summary>
    public enum DownloadType
    {
        Default,
        Document,
    }

    /// <summary>A download of a record's document, made from a path ".../record/{Id}/file/{DownloadType}/{Path}/{ResourceId}".</summary>
    public class RecordDownload
    {
        public string Id { get; set; }

        public DownloadType DownloadType { get; set; }

        public string Path { get; set; }

        public string ResourceId { get; set; }
    }
}
