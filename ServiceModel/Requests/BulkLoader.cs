using System.Collections.Generic;
using ServiceStack;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>The part of a bulk load request read first: whether the load runs in the background service.</summary>
    public class BulkLoaderSimple
    {
        public bool ProcessInBackground { get; set; }
    }

    /// <summary>A bulk load of records and locations through an origin, as one run of that origin.</summary>
    [Route("/BulkLoader", "GET,POST")]
    public class BulkLoader : BulkLoaderSimple, IReturn<BulkLoaderResponse>
    {
        /// <summary>The origin the run belongs to.</summary>
        public OriginRef Origin { get; set; }

        /// <summary>The name of the source data, kept with the run.</summary>
        public string NameOfActualSourceData { get; set; }

        public string WorkingFolder { get; set; }

        public List<Record> RecordsToImport { get; set; }

        public List<Location> LocationsToImport { get; set; }

        /// <summary>The properties (PropertyIds numbers) to set on each record; all the properties a record carries when not given.</summary>
        public List<int> PropertyIds { get; set; }

        /// <summary>How the records' documents are brought into the store.</summary>
        public SDK.BulkLoaderCopyMode CopyStyle { get; set; }

        public bool UseBulkLoaderRecordNumbering { get; set; }

        public bool CreateContactsFromEmailRecipients { get; set; }

        public bool CreateContactsOnlyForExistingLocations { get; set; }

        public bool CreateContentIndexEvents { get; set; }

        public bool CreateWordIndexEvents { get; set; }

        public bool DoWordIndexing { get; set; }

        public bool ExtractMetadataFromContent { get; set; }

        public bool SQLCheckConstraints { get; set; }

        public bool SQLServerTableLock { get; set; }

        public bool StreamDataToWorkgroup { get; set; }

        public bool UseOracleDirectPathLoad { get; set; }

        public bool AutoCommitLocations { get; set; }
    }
}
