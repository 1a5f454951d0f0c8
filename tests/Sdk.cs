using IXVEVO.GARROLOR.Services.Common;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.Tests
{
    /// <summary>Objects made straight in the store the service's requests connect to.</summary>
    public static class Sdk
    {
        public static SDK.Database Connect()
        {
            var db = new SDK.Database { Id = ServiceConfiguration.Instance.Setup.DatabaseId };
            db.Connect();
            return db;
        }

        public static SDK.Record NewRecord(string title)
        {
            var db = Connect();
            var recordType = new SDK.RecordType(db) { Name = "Document" };
            recordType.Save();
            var record = new SDK.Record(recordType) { Title = title };
            record.Save();
            return record;
        }

        /// <summary>Saves the object and gives it back.</summary>
        public static T Saved<T>(T obj) where T : SDK.TrimMainObject
        {
            obj.Save();
            return obj;
        }

        /// <summary>The object as the store now holds it, read through a fresh connection.</summary>
        public static T Stored<T>(T obj) where T : SDK.TrimMainObject =>
            (T)Connect().FindTrimObjectByUri(obj.TrimType, obj.Uri);
    }
}
