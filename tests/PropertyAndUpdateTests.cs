/*
 * Exercises the service's property selection and its saving of posted models by two routes:
 * TestHost.Send posts JSON to an action or Refresh route with a properties query and reads the
 * reply, while Update and UpdateOn drive a TrimObjectUpdater directly. UpdateOn puts the database
 * into the request context for the length of one update and records it in s_database. The
 * ByPassSave cases use that field to check afterwards that the connection is still open. Most
 * tests then re-read the stored object on a fresh connection to confirm that what the response
 * reports was really saved.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using Xunit;
using Record = IXVEVO.GARROLOR.ServiceModel.Record;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.Tests
{
    /// <summary>
    /// s_database is static and each Update overwrites it, so a test must read it before its next
    /// Update. xUnit runs the tests of one class one at a time, so no other test's Update can
    /// replace it in between.
    /// </summary>
    public class PropertyAndUpdateTests
    {
        /// <summary>
        /// A posted model saved the way TrimSDKData.Post saves it: a TrimObjectUpdater over the
        /// request's database, which is also the one its nested actions run on.
        /// </summary>
        static TrimMainObjectSearchResponse<T> Update<T>(T request, params string[] properties) where T : TrimMainObject
            => UpdateOn(Sdk.Connect(), request, properties);

        /// <summary>
        /// Builds the search from the request's own TrimType and the given property names, so only
        /// those properties are filled in the response. With no names, as in Update(new
        /// ActionDef()), the list is empty. Any exception from the update reaches the caller after
        /// the context entry is removed, which the Assert.Throws cases rely on.
        /// </summary>
        static TrimMainObjectSearchResponse<T> UpdateOn<T>(SDK.Database db, T request, params string[] properties) where T : TrimMainObject
        {
            var host = TestHost.Instance;
            // Set before the update runs so that it names this call's database even when the
            // update throws, and so the ByPassSave checks that follow read the connection this
            // call used.
            s_database = db;
            var search = new TrimMainObjectSearch { TrimType = request.TrimType, Properties = properties.ToList() };
            // The database manager, the updater and the context entry below all wrap the same db,
            // so the saved object and any nested action it carries run on one connection.
            var updater = new TrimObjectUpdater<T>(new TrimDatabaseManager(db), search, new ServiceDefaults { Searching = new WebClientSearching() });
            // Nested actions find the request's database under this key. The finally removes it
            // whether update returns or throws, so it never outlives this call.
            RequestContext.Instance.Items["__trimDatabase"] = new TrimDatabase(db);
            try { return updater.update(request); }
            finally { RequestContext.Instance.Items.Remove("__trimDatabase"); }
        }

        /// <summary>The request's database of the last Update; a custom property leaves it open for the rest of the request.</summary>
        static SDK.Database s_database;

        /// <summary>
        /// A properties query limits the returned record to the names listed: the three named come
        /// back filled, and NameString, which is not named, is null.
        /// </summary>
        [Fact]
        public void AResponseCarriesTheChosenPropertiesWithCustomOnes()
        {
            var record = Sdk.NewRecord("Agenda");

            // The empty JSON body gives AddToRecycleBin no Reason, and the action still answers
            // 200.
            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/AddToRecycleBin?properties=RecordTitle,Icon,URN", "{}");

            Assert.Equal(200, reply.Status);
            var result = reply.As<RecordsResponse>().Results.Single();
            Assert.Equal("Agenda", result.Title.Value);
            Assert.Equal(SDK.TrimIcons.Record, result.Icon.Id);
            // The URN joins a fixed prefix, the type name and the Uri, so a record with Uri 5
            // reads trim:1/Record/5.
            Assert.Equal("trim:1/Record/" + record.Uri, result.URN);
            Assert.Null(result.NameString);
        }

        /// <summary>
        /// The record's child jurisdiction entry comes back as its own child model, with
        /// descendantProperties selecting which of that model's properties are filled; its
        /// Jurisdiction must point at North.
        /// </summary>
        [Fact]
        public void AChildCollectionAnswersInItsOwnModelWhenItsListTypeDiffers()
        {
            var record = Sdk.NewRecord("Levy");
            var db = Sdk.Connect();
            var north = new SDK.Jurisdiction(db) { Name = "North" };
            north.Save();
            // The record is fetched again on this connection so the child can be added and saved
            // through the same database that saved North.
            var stored = (SDK.Record)db.FindTrimObjectByUri(SDK.BaseObjectTypes.Record, record.Uri);
            stored.ChildJurisdictions.New(north);
            stored.Save();

            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/AddToRecycleBin?properties=ChildJurisdictions&descendantProperties=JurisdictionRecord", "{}");

            Assert.Equal(200, reply.Status);
            var child = reply.As<RecordsResponse>().Results.Single().ChildJurisdictions.Single();
            Assert.Equal((long)north.Uri, child.Jurisdiction.Uri);
        }

        /// <summary>
        /// Covers child collection updates: adding by posting an entry with no Uri, removing by the
        /// entry's Uri with Delete set, unsaved additions on three object types, and refusal of an
        /// entry whose referenced object cannot be found.
        /// </summary>
        [Fact]
        public void AChildCollectionEntryIsAddedAndRemoved()
        {
            var db = Sdk.Connect();
            var north = new SDK.Jurisdiction(db) { Name = "North" };
            north.Save();
            var south = new SDK.Jurisdiction(db) { Name = "South" };
            south.Save();

            // An entry with no Uri is made as a new member pointing at South. The Uri of the
            // returned entry is kept so the entry can be addressed for removal.
            var added = Update(new Jurisdiction { Uri = north.Uri, ChildMembers = new List<JurisdictionMember> {
                new JurisdictionMember { Jurisdiction = new JurisdictionRef { Uri = south.Uri } } } }, "ChildMembers");
            var member = added.Results.Single().ChildMembers.Single();
            Assert.Equal((long)south.Uri, member.Jurisdiction.Uri);

            // Only Uri and Delete are needed to remove an existing entry. Both the response and
            // the stored jurisdiction, read on a new connection, must show no members.
            var removed = Update(new Jurisdiction { Uri = north.Uri, ChildMembers = new List<JurisdictionMember> {
                new JurisdictionMember { Uri = member.Uri, Delete = true } } }, "ChildMembers");
            Assert.Empty(removed.Results.Single().ChildMembers);
            Assert.Empty(((SDK.Jurisdiction)Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Jurisdiction, north.Uri)).ChildMembers);

            // Unsaved (ByPassSave) additions answer with the new child and leave the request's database open.
            Update(new Jurisdiction { Uri = north.Uri, ByPassSave = true, ChildMembers = new List<JurisdictionMember> {
                new JurisdictionMember { Jurisdiction = new JurisdictionRef { Uri = south.Uri } } } }, "ChildMembers");
            // With ByPassSave the object is not saved, and the connection this Update used must
            // still be open afterwards.
            Assert.True(s_database.IsConnected);
            var report = Sdk.NewRecord("Report");
            var template = Sdk.Saved(new SDK.WorkflowTemplate(db) { Name = "Review" });
            // A workflow made from the template on the new record gives a second child list,
            // ChildDocuments, to add to without saving.
            var workflow = Sdk.Saved(template.NewWorkflow(report));
            var document = Update(new Workflow { Uri = workflow.Uri, ByPassSave = true, ChildDocuments = new List<WorkflowDocument> {
                new WorkflowDocument { Record = new RecordRef { Uri = report.Uri } } } }, "ChildDocuments").Results.Single().ChildDocuments.Single();
            Assert.Equal((long)report.Uri, document.Record.Uri);
            Assert.True(s_database.IsConnected);
            // The template's ChildDocuments holds a different entry type,
            // WorkflowTemplateDocument, and is checked the same way.
            var templateDocument = Update(new WorkflowTemplate { Uri = template.Uri, ByPassSave = true, ChildDocuments = new List<WorkflowTemplateDocument> {
                new WorkflowTemplateDocument { Record = new RecordRef { Uri = report.Uri } } } }, "ChildDocuments").Results.Single().ChildDocuments.Single();
            Assert.Equal((long)report.Uri, templateDocument.Record.Uri);
            Assert.True(s_database.IsConnected);

            // A member whose jurisdiction cannot be found is refused as a required object.
            var missing = Assert.Throws<System.ArgumentException>(() => Update(new Jurisdiction { Uri = north.Uri, ChildMembers = new List<JurisdictionMember> {
                new JurisdictionMember { Jurisdiction = new JurisdictionRef { Uri = 987654321 } } } }, "ChildMembers"));
            // Only a fragment of the message is matched, so the object and type names around it
            // are free to vary.
            Assert.Contains(" is required for a ", missing.Message);
        }

        /// <summary>
        /// One update makes a new record from a model with no Uri, carrying a title, a record type,
        /// a value for an additional field and a nested AddToRecycleBin action. The same shape is
        /// then saved on a second database, followed by a consignment with an extra approver and by
        /// a saved search.
        /// </summary>
        [Fact]
        public void ANewRecordIsMadeWithAFieldValueAndANestedAction()
        {
            var recordType = Sdk.NewRecord("Seed").RecordType;
            var db = Sdk.Connect();
            // Shelf is a string field made usable on records; the posted model's Fields refers to
            // it by name.
            var shelf = new SDK.FieldDefinition(db) { Name = "Shelf", Format = SDK.UserFieldFormats.String };
            shelf.SetIsUsedFor(SDK.BaseObjectTypes.Record);
            shelf.Save();

            var response = Update(new Record
            {
                Title = new TrimStringProperty("Budget"),
                RecordType = new RecordTypeRef { Uri = recordType.Uri },
                Fields = new FieldDictionary { { "Shelf", new TrimStringProperty { Value = "B4" } } },
                ActionsToCall = new List<IMainObjectActionRequest> { new AddToRecycleBin { Reason = "draft" } },
            }, "RecordTitle");

            var result = response.Results.Single();
            Assert.Equal("Budget", result.Title.Value);
            Assert.Equal("B4", result.Fields["Shelf"].StringValue);
            // Reading the record again on a new connection shows that the nested action ran and
            // stored its Reason, not just that the response echoed it.
            var stored = (SDK.Record)Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Record, result.Uri);
            Assert.Equal("Budget", stored.Title);
            Assert.True(stored.IsInRecycleBin);
            Assert.Equal("draft", stored.RecycleBinReason);

            // A native client's own connection to another database has its own field of that name.
            var other = new SDK.Database { Id = "other" };
            other.Connect();
            var otherType = Sdk.Saved(new SDK.RecordType(other) { Name = "Document" });
            var otherShelf = new SDK.FieldDefinition(other) { Name = "Shelf", Format = SDK.UserFieldFormats.String };
            otherShelf.SetIsUsedFor(SDK.BaseObjectTypes.Record);
            otherShelf.Save();
            // UpdateOn makes the updater, its search and the context entry all point at other. The
            // value C7 coming back shows that Shelf was resolved on that database.
            var elsewhere = UpdateOn(other, new Record { Title = new TrimStringProperty("Budget"), RecordType = new RecordTypeRef { Uri = otherType.Uri },
                Fields = new FieldDictionary { { "Shelf", new TrimStringProperty { Value = "C7" } } } }, "RecordTitle").Results.Single();
            Assert.Equal("C7", elsewhere.Fields["Shelf"].StringValue);

            var keeper = Sdk.Saved(new SDK.Location(db) { Name = "Keeper" });
            // No properties are named, so the test relies only on the Uri from the response. The
            // approver search below looks for an approver that links this consignment to Keeper.
            var consignment = Update(new Consignment { DisposalMethod = DisposalType.Transfer, CutoffDate = new TrimDateTime { DateTime = new System.DateTime(2030, 1, 1) },
                Number = new TrimStringProperty("C1"), Description = new TrimStringProperty("Boxes"), SelectingTopContainers = false,
                ExtraLocationsToApprove = new List<LocationRef> { new LocationRef { Uri = keeper.Uri } } }).Results.Single();
            var approvers = new SDK.TrimMainObjectSearch(Sdk.Connect(), SDK.BaseObjectTypes.ConsignmentApprover);
            approvers.SelectAll();
            // The null-conditional skips any approver without a consignment instead of throwing.
            Assert.Contains(approvers.Cast<SDK.ConsignmentApprover>(), a => a.Consignment?.Uri.Value == consignment.Uri && a.Approver.Uri.Value == keeper.Uri.Value);
            // The SavedSearchIsGrouping property must come back filled with the false that was
            // posted.
            Assert.False(Update(new SavedSearch { ObjectType = BaseObjectTypes.Record, IsGrouping = false }, "SavedSearchIsGrouping").Results.Single().IsGrouping.Value);
        }

        /// <summary>
        /// A record type's form is set up through the SDK with a field item that the title enables.
        /// It is then read through the Refresh route as DataEntryFormDefinition with a property
        /// item, a field item and the enabling value.
        /// </summary>
        [Fact]
        public void ADataEntryFormIsBuiltForARecordType()
        {
            var recordType = Sdk.NewRecord("Seed").RecordType;
            var db = Sdk.Connect();
            var room = new SDK.FieldDefinition(db) { Name = "Room", Format = SDK.UserFieldFormats.String };
            room.Save();
            // Making Room used by the record type is what puts a field item on the form's first
            // page. The Single below requires exactly one such item there.
            recordType.SetUserFieldUsage(room, true);
            recordType.Save();
            var form = recordType.RecordPropertiesFormDefinition;
            // ItemCount and GetItem use unsigned indexes, hence the casts. All items on page 0 are
            // listed so that the field item and the title item can both be picked from the list.
            var formItems = Enumerable.Range(0, (int)form.GetPage(0).ItemCount).Select(i => form.GetPage(0).GetItem((uint)i)).ToList();
            var roomItem = formItems.Single(i => i.IsItemAFieldDefinition);
            // The Room item is enabled by the title item when the title holds Draft. The form is
            // assigned back and saved so the change is stored.
            roomItem.EnablingPageItem = formItems.First(i => i.PropertyId == SDK.PropertyIds.RecordTitle);
            roomItem.EnablingPageItemValue = new SDK.PropertyOrFieldValue(SDK.PropertyIds.RecordTitle);
            roomItem.EnablingPageItemValue.SetValue("Draft");
            recordType.RecordPropertiesFormDefinition = form;
            recordType.Save();

            var reply = TestHost.Send("POST", "/RecordType/" + recordType.Uri + "/Refresh?properties=DataEntryFormDefinition", "{}");

            Assert.Equal(200, reply.Status);
            var items = reply.As<RecordTypesResponse>().Results.Single().DataEntryFormDefinition.Pages.SelectMany(p => p.PageItems).ToList();
            Assert.Contains(items.OfType<PageItemProperty>(), i => i.Name == "RecordTitle");
            Assert.Contains(items.OfType<PageItemField>(), i => i.Name == "Room" && i.Uri == room.Uri);
            // EnablingPageItemValue arrives as the plain string that was set on the SDK value.
            Assert.Equal("Draft", items.OfType<PageItemField>().Single(i => i.Name == "Room").EnablingPageItemValue);
        }

        /// <summary>
        /// A search form whose stored definition names a field that does not exist is read through
        /// Refresh and posted back as read. The save keeps Shelf and drops the other field id.
        /// </summary>
        [Fact]
        public void ASearchFormReadWithAFieldThatNoLongerExistsIsSavedBackWithoutIt()
        {
            var db = Sdk.Connect();
            var shelf = Sdk.Saved(new SDK.FieldDefinition(db) { Name = "Shelf", Format = SDK.UserFieldFormats.String });
            // The Form Type attribute is the numeric value of the Record object type, as the int
            // cast shows.
            var form = Sdk.Saved(new SDK.SearchForm(db) { Name = "Finder", Definition = "<Form Type=\"" + (int)SDK.BaseObjectTypes.Record + "\"><Page Caption=\"Main\"><SearchIdOrFieldList>"
                + "<Field Id=\"" + shelf.Uri + "\" Caption=\"Shelf\" /><Field Id=\"987654321\" Caption=\"Gone\" /></SearchIdOrFieldList></Page></Form>" });

            var read = TestHost.Send("POST", "/SearchForm/" + form.Uri + "/Refresh?properties=DefinitionForm", "{}").As<SearchFormsResponse>().Results.Single().DefinitionForm;
            // No properties are named, since only the stored Definition is checked.
            Update(new SearchForm { Uri = form.Uri, DefinitionForm = read });

            Assert.Contains("<Field Id=\"" + shelf.Uri + "\" Caption=\"Shelf\"", Sdk.Stored(form).Definition);
            Assert.DoesNotContain("987654321", Sdk.Stored(form).Definition);
        }

        /// <summary>
        /// Notes are read under RecordNotes, and Append adds the posted text after the existing
        /// notes with a newline. So agreed plus signed becomes agreed\nsigned, both in the response
        /// and in storage.
        /// </summary>
        [Fact]
        public void NotesAreReadAndWrittenUnderTheTypesNotesName()
        {
            var record = Sdk.NewRecord("Minutes");
            record.Notes = "agreed";
            record.Save();

            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/Refresh?properties=RecordTitle,RecordNotes", "{}");
            Assert.Equal("agreed", reply.As<RecordsResponse>().Results.Single().Notes);

            var result = Update(new Record { Uri = record.Uri, Notes = "signed", NotesUpdateType = NotesUpdateType.Append }, "RecordNotes").Results.Single();
            Assert.Equal("agreed\nsigned", result.Notes);
            Assert.Equal("agreed\nsigned", Sdk.Stored(record).Notes);
        }

        /// <summary>
        /// An enum posted as a TrimProperty is stored as the matching SDK enum. A record type's
        /// form posted as a DataEntryForm is stored, while a form with an unknown property item
        /// throws and leaves the stored form in place.
        /// </summary>
        [Fact]
        public void AnEnumValueAndARecordTypesFormAreStoredAsPosted()
        {
            var location = Update(new Location { TypeOfLocation = new TrimProperty<LocationType>(LocationType.Person) }, "LocationType").Results.Single();
            Assert.Equal(SDK.LocationType.Person, ((SDK.Location)Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Location, location.Uri)).TypeOfLocation);

            var recordType = Sdk.Saved(new SDK.RecordType(Sdk.Connect()) { Name = "Deed" });
            // Local helper that builds a one-page generic form with a single property item, so
            // each call varies only the caption and the property name.
            DataEntryForm Form(string caption, string item) => new DataEntryForm { Pages = new[] { new Page {
                Type = SDK.DataEntryPageType.Generic, Caption = caption, PageItems = new PageItem[] { new PageItemProperty { Name = item } } } } };
            Update(new RecordType { Uri = recordType.Uri, DataEntryFormDefinition = Form("Main", "RecordTitle") });
            // The caption Other would replace Main if this save went through; the next assert
            // reads the stored form to show that it did not.
            Assert.ThrowsAny<System.Exception>(() => Update(new RecordType { Uri = recordType.Uri, DataEntryFormDefinition = Form("Other", "NoSuchProperty") }));
            Assert.Equal("Main", Sdk.Stored(recordType).RecordPropertiesFormDefinition.GetPage(0).Caption);

            // A form, a label's owner and a record's security are set without closing the request's database.
            Update(new RecordType { Uri = recordType.Uri, ByPassSave = true, DataEntryFormDefinition = Form("Main", "RecordTitle") });
            Assert.True(s_database.IsConnected);
            var keeper = Sdk.Saved(new SDK.Location(Sdk.Connect()) { Name = "Keeper" });
            // The label is saved first so that Update can address it by Uri. Its Owner is set from
            // a LocationRef and read back as UserLabelOwner.
            var label = Update(new UserLabel { Uri = Sdk.Saved(new SDK.UserLabel(Sdk.Connect()) { Name = "Kept" }).Uri, ByPassSave = true,
                Owner = new LocationRef { Uri = keeper.Uri } }, "UserLabelOwner").Results.Single();
            Assert.Equal((long)keeper.Uri, label.Owner.Uri);
            Assert.True(s_database.IsConnected);
            var record = Update(new Record { Uri = Sdk.NewRecord("Secret").Uri, ByPassSave = true, SecurityProfile = new TrimSecurityProfile { AlwaysHighest = true } },
                "SecurityProfile").Results.Single();
            // The posted security profile answers AlwaysHighest true while the request's
            // connection stays open.
            Assert.True(record.SecurityProfile.AlwaysHighest);
            Assert.True(s_database.IsConnected);
        }

        /// <summary>
        /// Checks a new record's computed properties. CanUndispose gives a reason because the
        /// record was never disposed, and IsDeleteOk gives none. In its form, the security item's
        /// Value is an empty JSON array and the access control item carries a CustomValue.
        /// </summary>
        [Fact]
        public void IsDeleteOkAndTheSecurityItemShowTheRecordsOwnState()
        {
            var record = Sdk.NewRecord("Lease");

            var result = TestHost.Send("POST", "/Record/" + record.Uri + "/Refresh?properties=CanUndispose,IsDeleteOk,DataEntryFormDefinition", "{}")
                .As<RecordsResponse>().Results.Single();

            Assert.Equal("The record has not been disposed of.", result.CanUndispose.Reason);
            Assert.Null(result.IsDeleteOk.Reason);
            var security = result.DataEntryFormDefinition.Pages.SelectMany(p => p.PageItems).OfType<PageItemProperty>().Single(i => i.Name == "RecordSecurity");
            Assert.Equal("[]", security.Value);
            Assert.NotNull(result.DataEntryFormDefinition.Pages.SelectMany(p => p.PageItems).OfType<PageItemProperty>().Single(i => i.Name == "RecordAccessControl").CustomValue);
        }

        [Fact]
        public void MakingAnObjectWhoseConstructorRefusesCreationFails()
        {
            // A posted ActionDef with no Uri asks the updater to create one. Creation is refused
            // with CreationNotSupportedException, and its message contains Action.
            var error = Assert.Throws<CreationNotSupportedException>(() => Update(new ActionDef()));
            Assert.Contains("Action", error.Message);
        }
    }
}
