// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// Loads new locations and records for an origin: a run starts a batch (an origin history),
    /// every submitted object is stored at once and counted, and the counts are written into the
    /// origin history when the accumulated data is processed and when the run ends.
    /// Errors are reported through ErrorMessage, not thrown.
    /// </summary>
    public class BulkDataLoader
    {
        OriginHistory _history;
        bool _initialised;

        public BulkDataLoader(Origin origin)
        {
            Origin = origin;
            Database = origin?.Database;
        }

        public Origin Origin { get; }
        public Database Database { get; }
        public string ErrorMessage { get; private set; }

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

        public long RecordsCreated { get; private set; }
        public long RecordsUpdated { get; private set; }
        public long RecordsInError { get; private set; }
        public long LocationsCreated { get; private set; }
        public long LocationsInError { get; private set; }

        /// <summary>The working folder of the run, if one was given.</summary>
        public string WorkingFolder { get; private set; }

        bool fail(string message)
        {
            ErrorMessage = message;
            return false;
        }

        /// <summary>Checks that the origin is a stored one.</summary>
        public bool Initialise(bool validateOrigin, bool checkPermissions, bool lockOrigin)
        {
            ErrorMessage = null;
            if (Origin == null || Database == null)
                return fail("An origin is required for the bulk loader.");
            if (Origin.IsNew)
                return fail("The origin must be saved before it can be used by the bulk loader.");
            return _initialised = true;
        }

        /// <summary>Starts a batch of the origin; returns the Uri of its origin history.</summary>
        public long StartRun(string nameOfSourceData) => StartRun(nameOfSourceData, null);

        public long StartRun(string nameOfSourceData, string workingFolder)
        {
            ErrorMessage = null;
            if (!_initialised)
            {
                fail("The bulk loader is not initialised.");
                return 0;
            }
            WorkingFolder = workingFolder;
            RecordsCreated = RecordsUpdated = RecordsInError = LocationsCreated = LocationsInError = 0;
            _history = Origin.StartBatch(nameOfSourceData ?? string.Empty);
            if (_history.IsNew)
                _history.Save();
            return _history.Uri.Value;
        }

        bool running()
        {
            ErrorMessage = null;
            return _history != null || fail("No run has been started.");
        }

        public Location NewLocation(LocationType locationType)
        {
            if (!running())
                return null;
            return new Location(Database, locationType);
        }

        /// <summary>A new record of the origin's kind.</summary>
        public Record NewRecord()
        {
            if (!running())
                return null;
            return Origin.NewRecord(_history);
        }

        public Record NewRecord(RecordType recordType)
        {
            if (!running())
                return null;
            if (recordType == null)
            {
                fail("A record type is required for a new record.");
                return null;
            }
            return new Record(recordType);
        }

        /// <summary>Attaches the document to the record as its first revision.</summary>
        public bool SetDocument(Record record, InputDocument document, BulkLoaderCopyMode copyMode)
        {
            ErrorMessage = null;
            try
            {
                record.SetDocument(document, false, false, string.Empty);
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex.Message);
            }
        }

        /// <summary>Writes the values into the object; a Uri given for a reference property is read as that object.</summary>
        public bool SetProperties(TrimMainObject trimObject, PropertyOrFieldValueList values)
        {
            ErrorMessage = null;
            try
            {
                foreach (var value in values ?? new PropertyOrFieldValueList())
                {
                    if (value.IsAProperty)
                    {
                        var def = PropertyCatalog.Get(value.PropertyId);
                        var raw = value.GetCurrentValue().Value;
                        if (def.Format == PropertyFormats.TrimRef && (raw is long || raw is int))
                        {
                            var target = Database.FindTrimObjectByUri(def.ObjectType, Convert.ToInt64(raw));
                            if (target == null)
                                return fail(def.Caption + ": there is no " + new ObjectDef(def.ObjectType).Caption.ToLowerInvariant() + " with Uri " + raw + ".");
                            value.SetValue(target);
                        }
                    }
                    value.ApplyTo(trimObject);
                }
                return true;
            }
            catch (Exception ex)
            {
                return fail(ex.Message);
            }
        }

        /// <summary>Stores the location; returns its Uri, or 0 (and counts an error) when it cannot be stored.</summary>
        public long SubmitLocation(Location location)
        {
            if (!running())
                return 0;
            try
            {
                location.Save();
                LocationsCreated++;
                return location.Uri.Value;
            }
            catch (Exception ex)
            {
                LocationsInError++;
                fail(ex.Message);
                return 0;
            }
        }

        /// <summary>Stores the record; returns its Uri, or 0 (and counts an error) when it cannot be stored.</summary>
        public long SubmitRecord(Record record)
        {
            if (!running())
                return 0;
            try
            {
                var isNew = record.IsNew;
                record.Save();
                if (!string.IsNullOrEmpty(record.ErrorMessage))
                    throw new TrimException(record.ErrorMessage);
                if (isNew) RecordsCreated++; else RecordsUpdated++;
                return record.Uri.Value;
            }
            catch (Exception ex)
            {
                RecordsInError++;
                fail(ex.Message);
                return 0;
            }
        }

        /// <summary>Writes the run's counts into its origin history.</summary>
        public void ProcessAccumulatedData()
        {
            if (!running())
                return;
            writeCounts();
        }

        /// <summary>Writes the final counts and the run date, and ends the run.</summary>
        public void EndRun()
        {
            if (!running())
                return;
            writeCounts();
            _history = null;
        }

        void writeCounts()
        {
            try
            {
                set(_history, "RecordsCreated", RecordsCreated);
                set(_history, "RecordsUpdated", RecordsUpdated);
                set(_history, "RecordsInError", RecordsInError);
                set(_history, "LocationsCreated", LocationsCreated);
                set(_history, "LocationsInError", LocationsInError);
                set(_history, "DateRun", new TrimDateTime(DateTime.Now));
                _history.Save();
            }
            catch (Exception ex)
            {
                fail(ex.Message);
            }
        }

        /// <summary>Sets a member of an object: through its setter, else its property id, else its named value.</summary>
        static void set(TrimMainObject obj, string name, object value)
        {
            var member = obj.GetType().GetProperty(name);
            if (member != null && member.GetSetMethod() != null)
            {
                var type = Nullable.GetUnderlyingType(member.PropertyType) ?? member.PropertyType;
                member.SetValue(obj, type == value.GetType() || !(value is IConvertible) ? value : Convert.ChangeType(value, type), null);
                return;
            }
            PropertyIds id;
            if (System.Enum.TryParse(obj.TrimType + name, out id) || System.Enum.TryParse(name, out id))
            {
                obj.SetProperty(id, value);
                return;
            }
            var current = member?.PropertyType;
            obj.Named[name] = current != null && value is IConvertible && current != value.GetType() ? Convert.ChangeType(value, current) : value;
        }

        /// <summary>The Uri of the first stored location whose property has the value (0 when none).</summary>
        public long FindLocation(PropertyValue value)
        {
            var wanted = value.GetCurrentValueAsString();
            if (string.IsNullOrEmpty(wanted))
                return 0;
            var found = Database.Store.All(BaseObjectTypes.Location, Database).FirstOrDefault(l =>
                string.Equals(PropertyCatalog.AsString(PropertyCatalog.ValueOf(l, value.PropertyId), Database), wanted, StringComparison.OrdinalIgnoreCase)
                || (value.PropertyId == PropertyIds.Name && string.Equals(l.NameString, wanted, StringComparison.OrdinalIgnoreCase)));
            return found == null ? 0 : found.Uri.Value;
        }

        /// <summary>The Uri of the stored record with this record number (0 when none).</summary>
        public long FindRecord(string recordNumber)
        {
            if (string.IsNullOrWhiteSpace(recordNumber))
                return 0;
            var found = Database.Store.All(BaseObjectTypes.Record, Database).FirstOrDefault(r =>
                string.Equals(PropertyCatalog.AsString(PropertyCatalog.ValueOf(r, PropertyIds.RecordNumber), Database), recordNumber.Trim(), StringComparison.OrdinalIgnoreCase));
            return found == null ? 0 : found.Uri.Value;
        }

        /// <summary>The Uri of the first stored person whose given names (those not blank) match (0 when none).</summary>
        public long FindPerson(string surname, string givenNames, string initials, TrimDateTime dateOfBirth)
        {
            Func<TrimMainObject, string, string, bool> same = (l, member, wanted) =>
                string.IsNullOrWhiteSpace(wanted)
                || string.Equals(PropertyCatalog.AsString(memberValue(l, member), Database), wanted.Trim(), StringComparison.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(surname) && string.IsNullOrWhiteSpace(givenNames))
                return 0;
            var found = Database.Store.All(BaseObjectTypes.Location, Database).FirstOrDefault(l =>
                same(l, "Surname", surname) && same(l, "GivenNames", givenNames) && same(l, "Initials", initials)
                && (dateOfBirth == null || dateOfBirth.IsClear || (memberValue(l, "DateOfBirth") as TrimDateTime)?.ToDateTime().Date == dateOfBirth.ToDateTime().Date));
            return found == null ? 0 : found.Uri.Value;
        }

        static object memberValue(TrimMainObject obj, string name)
        {
            var member = obj.GetType().GetProperty(name);
            return member == null || member.GetIndexParameters().Length > 0 ? null : member.GetValue(obj, null);
        }
    }
}
