// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.IO;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>An earlier document of a record.</summary>
    public class RecordRevision : TrimChildObject
    {
        public int RevisionNumber
        {
            get { return Get<int>(PropertyIds.RevisionNumber); }
            internal set { Set(PropertyIds.RevisionNumber, value); }
        }

        public string Extension
        {
            get { return Get<string>(PropertyIds.RecordRevisionExtension) ?? string.Empty; }
            internal set { Set(PropertyIds.RecordRevisionExtension, value); }
        }

        public TrimDateTime DateModified
        {
            get { return Get<TrimDateTime>(PropertyIds.RecordRevisionDateModified) ?? new TrimDateTime(); }
            internal set { Set(PropertyIds.RecordRevisionDateModified, value); }
        }

        public string Comments
        {
            get { return Get<string>(PropertyIds.RecordRevisionComments); }
            internal set { Set(PropertyIds.RecordRevisionComments, value); }
        }

        public override string NameString => "Revision " + RevisionNumber;

        internal string DocumentId
        {
            get { return GetNamed<string>(nameof(DocumentId)); }
            set { SetNamed(nameof(DocumentId), value); }
        }

        public ExtractDocument GetExtractDocument() =>
            new ExtractDocument(Database, DocumentId, Owner?.Uri.Value + "-" + RevisionNumber + (Extension.Length > 0 ? "." + Extension : ""));

        /// <summary>Makes this revision the record's document again (the current one becomes a revision).</summary>
        public void Promote()
        {
            var record = Owner as Record;
            if (record == null)
                throw new TrimException(MessageIds.kCannotPromoteBaseRevision);
            var path = DocumentStore.PathOf(Database, DocumentId);
            var copy = Path.Combine(DocumentStore.WorkFolder(Database, "promote"), Guid.NewGuid().ToString("N") + (Extension.Length > 0 ? "." + Extension : ""));
            File.Copy(path, copy);
            try
            {
                record.SetDocument(new InputDocument(copy) { CheckinAs = Path.ChangeExtension(record.SuggestedFileName, Extension) }, true, false, "Promoted revision " + RevisionNumber);
            }
            finally
            {
                File.Delete(copy);
            }
        }
    }

    public class RecordRevisions : TrimChildObjectList
    {
        internal RecordRevisions(Record owner) : base(owner, BaseObjectTypes.RecordRevision) { }

        internal RecordRevision NewRevision(string documentId, string extension, TrimDateTime dateModified, string comments) =>
            Add(new RecordRevision
            {
                RevisionNumber = this.OfType<RecordRevision>().Select(r => r.RevisionNumber).DefaultIfEmpty(0).Max() + 1,
                DocumentId = documentId,
                Extension = extension,
                DateModified = dateModified,
                Comments = comments,
            });

        internal void Clear()
        {
            foreach (var child in this.ToList())
                Remove(child);
        }
    }

    /// <summary>Another form of a record's document (a summary, a redaction ...).</summary>
    public class RecordRendition : TrimChildObject
    {
        public RenditionType TypeOfRendition
        {
            get { return Get<RenditionType>(PropertyIds.TypeOfRendition); }
            internal set { Set(PropertyIds.TypeOfRendition, value); }
        }

        public string Description
        {
            get { return Get<string>(PropertyIds.Description); }
            set { Set(PropertyIds.Description, value); }
        }

        public string Extension
        {
            get { return Get<string>(PropertyIds.RecordRenditionExtension) ?? string.Empty; }
            internal set { Set(PropertyIds.RecordRenditionExtension, value); }
        }

        public TrimDateTime DateModified
        {
            get { return Get<TrimDateTime>(PropertyIds.RecordRenditionDateModified) ?? new TrimDateTime(); }
            internal set { Set(PropertyIds.RecordRenditionDateModified, value); }
        }

        public override string NameString => TypeOfRendition + (string.IsNullOrEmpty(Description) ? "" : ": " + Description);

        internal string DocumentId
        {
            get { return GetNamed<string>(nameof(DocumentId)); }
            set { SetNamed(nameof(DocumentId), value); }
        }

        public ExtractDocument GetExtractDocument() =>
            new ExtractDocument(Database, DocumentId, Uri.Value + (Extension.Length > 0 ? "." + Extension : ""));

        /// <summary>Copies the rendition to the path and returns it.</summary>
        public string Extract(string outputPath, bool overwrite)
        {
            var source = DocumentStore.PathOf(Database, DocumentId);
            if (source == null || !File.Exists(source))
                throw new TrimException("The rendition has no document.");
            if (File.Exists(outputPath) && !overwrite)
                return outputPath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputPath)));
            File.Copy(source, outputPath, true);
            return outputPath;
        }
    }

    public class RecordRenditions : TrimChildObjectList
    {
        internal RecordRenditions(Record owner) : base(owner, BaseObjectTypes.Rendition) { }

        public RecordRendition NewRendition(string fromFileName, RenditionType renditionType, string description) =>
            Add(new RecordRendition
            {
                DocumentId = DocumentStore.Put(Database, fromFileName),
                TypeOfRendition = renditionType,
                Description = description,
                Extension = Path.GetExtension(fromFileName).TrimStart('.'),
                DateModified = ObjectSupport.Now(),
            });

        /// <summary>The same, with the rendition type given as the service model's copy of the enum.</summary>
        public RecordRendition NewRendition(string fromFileName, System.Enum renditionType, string description) =>
            NewRendition(fromFileName, EnumBridge.To<RenditionType>(renditionType), description);
    }

    /// <summary>A location linked to a record (a contact, an author).</summary>
    public class RecordLocation : TrimChildObject, ITrimNotes
    {
        public Location Location
        {
            get { return Get<Location>(PropertyIds.RecordLocationLocation); }
            internal set { Set(PropertyIds.RecordLocationLocation, value); }
        }

        public ContactType TypeOfContact
        {
            get { return Get<ContactType>(PropertyIds.RecordLocationTypeOfContact); }
            internal set { Set(PropertyIds.RecordLocationTypeOfContact, value); }
        }

        public RecordLocationType TypeOfRecordLocation
        {
            get { return Get<RecordLocationType>(PropertyIds.RecordLocationTypeOfRecordLocation); }
            internal set { Set(PropertyIds.RecordLocationTypeOfRecordLocation, value); }
        }

        public bool IsPrimaryContact
        {
            get { return Get<bool>(PropertyIds.RecordLocationIsPrimaryContact); }
            internal set { Set(PropertyIds.RecordLocationIsPrimaryContact, value); }
        }

        public override string NameString => Location?.NameString ?? string.Empty;

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => true;
        public bool CanModifyExistingNotes => true;
    }

    public class RecordLocations : TrimChildObjectList
    {
        internal RecordLocations(Record owner) : base(owner, BaseObjectTypes.RecordLocation) { }

        /// <summary>Links the location as a contact of the type; a primary contact replaces the earlier primary one.</summary>
        internal RecordLocation NewContact(Location location, ContactType contactType, bool primary)
        {
            if (primary)
                foreach (var other in this.OfType<RecordLocation>().Where(l => l.TypeOfContact == contactType))
                    other.IsPrimaryContact = false;
            return Add(new RecordLocation
            {
                Location = location,
                TypeOfContact = contactType,
                TypeOfRecordLocation = contactType == ContactType.Author ? RecordLocationType.Author : RecordLocationType.Contact,
                IsPrimaryContact = primary,
            });
        }
    }

    public class RecordKeyword : TrimChildObject
    {
        public Keyword Keyword
        {
            get { return Get<Keyword>(PropertyIds.RecordKeywordKeyword); }
            internal set { Set(PropertyIds.RecordKeywordKeyword, value); }
        }

        public override string NameString => Keyword?.NameString ?? string.Empty;
    }

    public class RecordKeywords : TrimChildObjectList
    {
        internal RecordKeywords(Record owner) : base(owner, BaseObjectTypes.Keyword) { }

        /// <summary>Attaches the keyword once.</summary>
        internal RecordKeyword New(Keyword keyword) =>
            this.OfType<RecordKeyword>().FirstOrDefault(k => ObjectSupport.Same(k.Keyword, keyword))
            ?? Add(new RecordKeyword { Keyword = keyword });
    }

    public class RecordJurisdiction : TrimChildObject
    {
        public Jurisdiction Jurisdiction
        {
            get { return Get<Jurisdiction>(PropertyIds.JurisdictionRecord); }
            internal set { Set(PropertyIds.JurisdictionRecord, value); }
        }

        public override string NameString => Jurisdiction?.NameString ?? string.Empty;
    }

    public class RecordJurisdictions : TrimChildObjectList
    {
        internal RecordJurisdictions(Record owner) : base(owner, BaseObjectTypes.Jurisdiction) { }

        public RecordJurisdiction New(Jurisdiction jurisdiction) =>
            Add(new RecordJurisdiction { Jurisdiction = ObjectSupport.Require(jurisdiction, "A jurisdiction") });
    }

    public class RecordRelationship : TrimChildObject
    {
        public Record RelatedRecord
        {
            get { return Get<Record>(PropertyIds.RelationRecord); }
            internal set { Set(PropertyIds.RelationRecord, value); }
        }

        public RecordRelationshipType RelationType
        {
            get { return Get<RecordRelationshipType>(PropertyIds.RelationType); }
            internal set { Set(PropertyIds.RelationType, value); }
        }

        public override string NameString => RelationType + " " + RelatedRecord?.NameString;
    }

    public class RecordRelationships : TrimChildObjectList
    {
        internal RecordRelationships(Record owner) : base(owner, BaseObjectTypes.RecordRelation) { }

        internal RecordRelationship New(Record related, RecordRelationshipType relationType) =>
            this.OfType<RecordRelationship>().FirstOrDefault(r => ObjectSupport.Same(r.RelatedRecord, related) && r.RelationType == relationType)
            ?? Add(new RecordRelationship { RelatedRecord = related, RelationType = relationType });
    }

    public class RecordClientMatterParty : TrimChildObject
    {
        public Location Party
        {
            get { return Get<Location>(PropertyIds.ClientMatterParty); }
            internal set { Set(PropertyIds.ClientMatterParty, value); }
        }

        public ClientMatterPartyType PartyType
        {
            get { return Get<ClientMatterPartyType>(PropertyIds.RecordClientMatterPartyPartyType); }
            internal set { Set(PropertyIds.RecordClientMatterPartyPartyType, value); }
        }

        public ClientMatterInterestTypes Interest
        {
            get { return Get<ClientMatterInterestTypes>(PropertyIds.RecordClientMatterPartyInterest); }
            internal set { Set(PropertyIds.RecordClientMatterPartyInterest, value); }
        }

        public override string NameString => Party?.NameString ?? string.Empty;
    }

    public class RecordClientMatterParties : TrimChildObjectList
    {
        internal RecordClientMatterParties(Record owner) : base(owner, BaseObjectTypes.RecordClientMatterParty) { }

        public RecordClientMatterParty NewParty(Location party, ClientMatterPartyType partyType, ClientMatterInterestTypes interest) =>
            Add(new RecordClientMatterParty { Party = ObjectSupport.Require(party, "A party"), PartyType = partyType, Interest = interest });
    }

    public class RecordClientMatterRole : TrimChildObject
    {
        public Location RoleLocation
        {
            get { return Get<Location>(PropertyIds.ClientMatterRole); }
            internal set { Set(PropertyIds.ClientMatterRole, value); }
        }

        public ClientMatterRoleType RoleType
        {
            get { return Get<ClientMatterRoleType>(PropertyIds.RecordClientMatterRoleRoleType); }
            internal set { Set(PropertyIds.RecordClientMatterRoleRoleType, value); }
        }

        public override string NameString => RoleLocation?.NameString ?? string.Empty;
    }

    public class RecordClientMatterRoles : TrimChildObjectList
    {
        internal RecordClientMatterRoles(Record owner) : base(owner, BaseObjectTypes.RecordClientMatterRole) { }

        public RecordClientMatterRole NewRole(Location roleLocation, ClientMatterRoleType roleType) =>
            Add(new RecordClientMatterRole { RoleLocation = ObjectSupport.Require(roleLocation, "A location"), RoleType = roleType });
    }

    /// <summary>Where and with whom a record was shared outside.</summary>
    public class ShareDetails
    {
        public string SharedWith { get; set; }
        public string Url { get; set; }
    }

    public class CloseRecordOptions
    {
        public bool ContinueOnError { get; set; }
        public bool EncloseContents { get; set; }
        public bool FinalizeContents { get; set; }
        public bool LogErrorsOnly { get; set; }
        public string LogFileName { get; set; }
        public bool PurgeContentRevisions { get; set; }
        public TrimDateTime SpecificCloseDate { get; set; }
    }

    public class ReopenRecordOptions
    {
        public bool ContinueOnError { get; set; }
        public bool LogErrorsOnly { get; set; }
        public string LogFileName { get; set; }
    }
}
