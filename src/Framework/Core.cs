namespace IXVEVO.GARROLOR.Framework.Core
{
    /// <summary>Properties every main object's form shows, as property ids.</summary>
    public enum TrimMainObjectProperties
    {
        DisplayStrings = (int)SDK.PropertyIds.DisplayStrings,
        Title = (int)SDK.PropertyIds.RecordTitle,
        DateModified = (int)SDK.PropertyIds.RecordDateModified
    }

    /// <summary>Properties of objects whose title goes with a record type, as property ids.</summary>
    public enum RecordTypedTitle
    {
        RecordType = (int)SDK.PropertyIds.RecordRecordType
    }
}
