/*
 * Drives the record action routes through TestHost, one POST per action, and checks each step by
 * the properties returned or by re-reading the record. Post builds the route from the record's Uri
 * and the action name, adds a properties query only when one is given, and fails the test unless
 * the status is 200. Answer takes the single record from a reply, Stored reads the record again on
 * a new connection, and Ref writes an object reference as a JSON Uri object. All and Actions
 * search every object of a type for assertions, and the error cases call TestHost directly to see
 * the status and message.
 */
using System.IO;
using System.Linq;
using IXVEVO.GARROLOR.ServiceModel;
using Xunit;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.Tests
{
    /// <summary>The record action services, each posted through the pipeline.</summary>
    public class RecordActionTests
    {
        static Reply Post(SDK.Record record, string action, string json = "{}", string properties = null)
        {
            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/" + action + (properties == null ? "" : "?properties=" + properties), json);
            // The action name and the reply go into the failure message, so a failing step in a
            // long chain can be told apart from the others.
            Assert.True(reply.Status == 200, action + ": " + reply);
            return reply;
        }

        static ServiceModel.Record Answer(Reply reply) => reply.As<RecordsResponse>().Results.Single();

        /// <summary>
        /// Reads on a new connection each time, so the assertion sees the saved state rather than
        /// the record object the test holds.
        /// </summary>
        static SDK.Record Stored(SDK.Record record) =>
            (SDK.Record)Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Record, record.Uri);

        /// <summary>
        /// A Uri of 42 becomes {"Uri":42}, the form that the action bodies use for object
        /// parameters.
        /// </summary>
        static string Ref(SDK.TrimMainObject obj) => "{\"Uri\":" + obj.Uri + "}";

        /// <summary>
        /// Returns the same object after saving, so an object can be created and saved in one
        /// expression.
        /// </summary>
        static T Saved<T>(T obj) where T : SDK.TrimMainObject { obj.Save(); return obj; }

        static SDK.Location NewLocation(string name) => Saved(new SDK.Location(Sdk.Connect()) { Name = name });

        /// <summary>
        /// Runs the state actions in sequence on one record, so each step starts from the state the
        /// previous one left. The record is restored before it is set final, made inactive before
        /// active, and disposed before undisposed.
        /// </summary>
        [Fact]
        public void RecycleBinAndStateActionsChangeTheRecord()
        {
            var record = Sdk.NewRecord("State");

            Post(record, "AddToRecycleBin", "{\"Reason\":\"old\"}");
            Post(record, "RestoreFromRecycleBin");
            Assert.False(Stored(record).IsInRecycleBin);
            var shared = Post(record, "NotifyExternallyShared", "{\"ShareDetails\":{\"Url\":\"https://share/1\",\"SharedWith\":\"Ann\"}}", "ExternalShareURL");
            Assert.Equal("https://share/1", Answer(shared).ExternalShareURL);
            Post(record, "SetAsFinal");
            Assert.True(Stored(record).IsFinal);
            Post(record, "SetAsDraft");
            Assert.False(Stored(record).IsFinal);
            // CanMakeActive is true only after MakeInactive and false after MakeActive, so the
            // pair checks both directions.
            Assert.True(Answer(Post(record, "MakeInactive", "{}", "CanMakeActive")).CanMakeActive.Value);
            Assert.False(Answer(Post(record, "MakeActive", "{}", "CanMakeActive")).CanMakeActive.Value);
            Assert.True(Answer(Post(record, "Dispose", "{\"MethodOfDisposal\":\"Destroy\"}", "CanUndispose")).CanUndispose.Value);
            Assert.False(Answer(Post(record, "Undispose", "{}", "CanUndispose")).CanUndispose.Value);
            // SetToReviewed moves the review state to Reviewed. FinalizeDocumentReview then sets
            // it to Final and also makes the record final.
            Post(record, "RestartDocumentReview", "{\"SetToReviewed\":true}");
            Assert.Equal(SDK.DocumentReviewStates.Reviewed, Stored(record).ReviewState);
            Post(record, "FinalizeDocumentReview");
            Assert.Equal(SDK.DocumentReviewStates.Final, Stored(record).ReviewState);
            Assert.True(Stored(record).IsFinal);
        }

        [Fact]
        public void CloseAndReopenRunWithTheirLogAndAFalseResultFailsWithTheRecordsError()
        {
            var record = Sdk.NewRecord("Case file");

            // With errors only and none found the log has no lines, but is still made and read back.
            Post(record, "CloseRecord", "{\"LogResults\":true,\"logErrorsOnly\":true}");
            // A closed record has a set DateClosed, so IsClear being false shows that CloseRecord
            // ran.
            Assert.False(Stored(record).DateClosed.IsClear);
            // The log comes back on the record's ReopenRecord.
            var reopened = Post(record, "ReopenRecord", "{\"LogResults\":true}").As<RecordsResponse>();
            Assert.Contains("Reopened " + record.NameString, reopened.Results[0].ReopenRecord.LogMessage);
            Assert.True(Stored(record).DateClosed.IsClear);

            var again = TestHost.Send("POST", "/Record/" + record.Uri + "/ReopenRecord", "{}");
            Assert.Equal(500, again.Status);
            // The message starts with Error in and the action name, followed by the record's own
            // error text.
            Assert.Equal("Error in ReopenRecord: The record " + record.NameString + " is not closed.", again.As<RecordsResponse>().ResponseStatus.Message);
        }

        [Fact]
        public void RevisionCheckoutAndStorageActionsWorkOnTheDocument()
        {
            var record = Sdk.NewRecord("Report");
            // GetTempFileName makes an empty file, which is written twice so that each SetDocument
            // reads different content and ChildRevisions[0] exists to promote.
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "first");
            record.SetDocument(new SDK.InputDocument(file), false, false, "v1");
            File.WriteAllText(file, "second");
            record.SetDocument(new SDK.InputDocument(file), true, false, "v2");
            record.Save();
            var store = Saved(new SDK.ElectronicStore(Sdk.Connect(), SDK.StoreType.FileSystem) { Name = "Archive" });

            Post(record, "PromoteRevision", "{\"RevisionUri\":" + record.ChildRevisions[0].Uri + "}");
            // Promoting the first revision makes its content current, while the revision count
            // stays at two.
            Assert.Equal("first", File.ReadAllText(Stored(record).DocumentPathInWGSCache));
            Assert.Equal(2, Stored(record).ChildRevisions.Count);
            Post(record, "Checkout", "{\"Comments\":\"editing\"}");
            Assert.True(Stored(record).IsCheckedOut);
            Post(record, "UndoCheckout");
            Assert.False(Stored(record).IsCheckedOut);
            var rendition = Post(record, "RequestRendition", "{\"RenditionTypeRequested\":\"Longevity\"}", "ChildRenditions");
            Assert.Single(Answer(rendition).ChildRenditions);
            Post(record, "TransferStorage", "{\"newDocumentStore\":" + Ref(store) + "}");
            Assert.Equal((long)store.Uri, (long)Stored(record).Store.Uri);
            // TransferStorageInPlace also stores the store id passed in the body.
            Post(record, "TransferStorageInPlace", "{\"newDocumentStore\":" + Ref(store) + ",\"NewDocumentStoreId\":\"A-7\"}");
            Assert.Equal("A-7", Stored(record).StoreId);
            Post(record, "DetachDocument");
            Assert.False(Stored(record).IsElectronic);
        }

        /// <summary>
        /// Sets container, location, contact, keyword, client, matter and history on one record. It
        /// then reads the record once to check the combined state.
        /// </summary>
        [Fact]
        public void ContainerLocationAndLinkActionsSetWhatTheyName()
        {
            var record = Sdk.NewRecord("Letter");
            var folder = Sdk.NewRecord("Folder");
            var client = Sdk.NewRecord("Client");
            var clerk = NewLocation("Clerk");
            var judge = NewLocation("Judge");
            var keyword = Saved(new SDK.Keyword(Sdk.Connect()) { Name = "Budget" });

            Assert.Equal((long)folder.Uri, Answer(Post(record, "SetContainer", "{\"NewContainer\":" + Ref(folder) + "}", "RecordContainer")).Container.Uri);
            // After RemoveFromContainer the container reference answers Uri 0 instead of the
            // folder.
            Assert.Equal(0, Answer(Post(record, "RemoveFromContainer", "{\"NewHomeLocation\":" + Ref(clerk) + "}", "RecordContainer")).Container.Uri);
            Post(record, "SetAssignee", "{\"AssigneeType\":\"OtherLocation\",\"NewAssignee\":" + Ref(judge) + "}");
            Post(record, "SetHomeLocation", "{\"NewHomeLocation\":" + Ref(judge) + "}");
            // SetHomeLocation was posted without NewHomeAlsoSetAssignee, so the assignee is still
            // the judge that SetAssignee set.
            Assert.Equal((long)judge.Uri, (long)Stored(record).Assignee.Uri);
            Post(record, "SetHomeLocation", "{\"NewHomeLocation\":" + Ref(judge) + ",\"NewHomeAlsoSetAssignee\":true}");
            // AssigneeType Missing needs no location; it sets the assignee status instead of an
            // assignee.
            Post(record, "SetAssignee", "{\"AssigneeType\":\"Missing\"}");
            Assert.Equal(SDK.RecLocSubTypes.Missing, Stored(record).AssigneeStatus);
            Post(record, "SetCreatorLocation", "{\"NewCreatorLocation\":" + Ref(clerk) + "}");
            Post(record, "RequestRecord", "{\"Requestor\":" + Ref(clerk) + ",\"RequestType\":\"RequestRecord\",\"Priority\":\"High\",\"Notes\":\"For the hearing\"}");
            Post(record, "AttachContact", "{\"ContactLocation\":" + Ref(clerk) + ",\"AsContactType\":\"Author\"}");
            var keyed = Post(record, "AttachKeyword", "{\"KeywordToAttach\":" + Ref(keyword) + "}", "ChildKeywords");
            Assert.Single(Answer(keyed).ChildKeywords);
            Post(record, "ChangeClient", "{\"NewClient\":" + Ref(client) + "}");
            Post(record, "ChangeMatter", "{\"NewMatter\":" + Ref(folder) + "}");
            Post(record, "ImportHistory", "{\"HistoryLocation\":" + Ref(clerk) + ",\"HistoryDescription\":\"Filed on paper\"}");

            var stored = Stored(record);
            Assert.Equal((long)judge.Uri, (long)stored.HomeLocation.Uri);
            Assert.Equal((long)clerk.Uri, (long)stored.Creator.Uri);
            // Attaching Clerk as an Author contact makes Authors read Clerk.
            Assert.Equal("Clerk", stored.Authors);
            Assert.Equal((long)client.Uri, (long)stored.Client.Uri);
            Assert.Equal((long)folder.Uri, (long)stored.Matter.Uri);
            // History entries are searched across the whole database and matched by this record's
            // Uri and the posted description.
            Assert.Contains(All<SDK.History>(SDK.BaseObjectTypes.History), h => h.ObjectUri == (long)record.Uri && h.Description == "Filed on paper");
            // With no request feature switched on, the request is made from the body too.
            var made = Assert.Single(All<SDK.Request>(SDK.BaseObjectTypes.Request), r => r.Requestor != null && (long)r.Requestor.Uri == (long)clerk.Uri);
            Assert.Equal((long)record.Uri, (long)made.Record.Uri);
            Assert.Equal(SDK.RequestTypes.RequestRecord, made.RequestType);
            Assert.Equal(SDK.RequestPriority.High, made.Priority);
            Assert.Equal("For the hearing", made.Notes);
        }
        /// <summary>
        /// Selects every object of the given type on a new connection. Cast is lazy, so the items
        /// are read only as the caller enumerates them.
        /// </summary>
        static System.Collections.Generic.IEnumerable<T> All<T>(SDK.BaseObjectTypes type)
        {
            var search = new SDK.TrimMainObjectSearch(Sdk.Connect(), type);
            search.SelectAll();
            return search.Cast<T>();
        }

        /// <summary>
        /// Keeps only this record's actions, ordered by Position, so index 0 is the action attached
        /// first.
        /// </summary>
        static System.Collections.Generic.List<SDK.RecordAction> Actions(SDK.Record record) =>
            All<SDK.RecordAction>(SDK.BaseObjectTypes.RecordAction).Where(a => (long)a.Record.Uri == (long)record.Uri).OrderBy(a => a.Position).ToList();

        /// <summary>
        /// Attaches the same action definition twice at the end, then changes the first and second
        /// copies separately by their Uri. The final reads check that each change landed on the
        /// right one.
        /// </summary>
        [Fact]
        public void ActionListServicesChangeTheRecordsActions()
        {
            var record = Sdk.NewRecord("Claim");
            var clerk = NewLocation("Clerk");
            var judge = NewLocation("Judge");
            var step = Saved(new SDK.ActionDef(Sdk.Connect()) { Name = "Review" });
            var attach = "{\"ActionToAttach\":" + Ref(step) + ",\"NewAssignee\":" + Ref(clerk) + ",\"AssigneeOption\":\"UseSpecified\",\"InsertPos\":\"AtEnd\"}";

            Post(record, "AttachAction", attach);
            Post(record, "AttachAction", attach);
            var actions = Actions(record);
            Assert.Equal(2, actions.Count);
            long first = (long)actions[0].Uri, second = (long)actions[1].Uri;
            Post(record, "ReassignAction", "{\"RecordActionUri\":" + first + ",\"NewAssignee\":" + Ref(judge) + "}");
            Post(record, "SetActionNotes", "{\"RecordActionUri\":" + first + ",\"NewNotes\":\"urgent\"}");
            Post(record, "SetActionCost", "{\"RecordActionUri\":" + first + ",\"newCost\":12.5}");
            Post(record, "SetActionDuration", "{\"RecordActionUri\":" + second + ",\"NewDurationDays\":3}");
            // Specific completes only the given action. After UncompleteAction, CurrentIncomplete
            // completes the first again and the second stays open, as the later asserts show.
            Post(record, "CompleteActions", "{\"Complete\":\"Specific\",\"RecordActionUri\":" + first + "}");
            Assert.True(Actions(record)[0].IsComplete);
            Post(record, "UncompleteAction", "{\"RecordActionUri\":" + first + "}");
            Post(record, "CompleteActions", "{\"Complete\":\"CurrentIncomplete\"}");
            Post(record, "RescheduleActions", "{\"FromBaseDate\":\"2030-01-07\"}");

            actions = Actions(record);
            Assert.Equal((long)judge.Uri, (long)actions[0].Assignee.Uri);
            Assert.Equal("urgent", actions[0].Notes);
            Assert.Equal(12.5m, actions[0].Cost.Value);
            Assert.True(actions[0].IsComplete);
            Assert.False(actions[1].IsComplete);
            Assert.Equal(System.TimeSpan.FromDays(3), actions[1].Duration);
            // Rescheduling from the base date puts the second action's due date three days later,
            // matching its three-day duration.
            Assert.Equal(new System.DateTime(2030, 1, 10), actions[1].DateDue.ToDateTime().Date);
            Post(record, "RemoveAction", "{\"RecordActionUri\":" + first + "}");
            // Removing the first action leaves only the second, which is found by its saved Uri.
            Assert.Equal(second, (long)Actions(record).Single().Uri);
            Post(record, "RemoveAllActions");
            Assert.Empty(Actions(record));
        }

        /// <summary>
        /// With no label given, SetUserLabel and RemoveUserLabel act on favorites; with
        /// UserLabelToApply or UserLabelToDetach they act on the named label. A position change for
        /// a record that is no longer in the label answers that label's message.
        /// </summary>
        [Fact]
        public void LabelServicesApplyMoveAndDetachLabels()
        {
            var record = Sdk.NewRecord("Agenda");
            var other = Sdk.NewRecord("Minutes");
            var label = Saved(new SDK.UserLabel(Sdk.Connect()) { Name = "Board" });
            var labels = "[" + Ref(label) + "]";

            Assert.True(Answer(Post(record, "SetUserLabel", "{}", "IsInFavorites")).IsInFavorites.Value);
            // The second record is added to favorites as well, so favorites hold two records when
            // the first record's position is changed.
            Post(other, "SetUserLabel");
            Post(record, "ChangePositionWithinFavorites", "{\"positionChange\":1}");
            Assert.False(Answer(Post(record, "RemoveUserLabel", "{}", "IsInFavorites")).IsInFavorites.Value);

            Post(record, "SetUserLabel", "{\"UserLabelToApply\":" + labels + "}");
            Post(record, "ChangePositionWithinUserLabel", "{\"label\":" + Ref(label) + ",\"positionChange\":-1}");
            Post(record, "RemoveUserLabel", "{\"UserLabelToDetach\":" + labels + "}");
            // Sent directly rather than through Post, because this call must fail: the record was
            // detached from Board just before.
            var moved = TestHost.Send("POST", "/Record/" + record.Uri + "/ChangePositionWithinUserLabel", "{\"label\":" + Ref(label) + "}");
            Assert.Equal("The object is not in the label Board.", moved.As<RecordsResponse>().ResponseStatus.Message);
        }

        [Fact]
        public void AnUnknownRecordAnswersTheLookupsApplicationException()
        {
            // A Uri with no record behind it makes the lookup fail with a 500 and the lookup's own
            // message.
            var reply = TestHost.Send("POST", "/Record/987654/SetAsDraft", "{}");

            // FindTrimObject throws an ApplicationException before the 404 check of GetTrimMainObject is reached.
            Assert.Equal(500, reply.Status);
            Assert.Equal("Unable to find the object 987654.", reply.As<RecordsResponse>().ResponseStatus.Message);
        }

        /// <summary>
        /// ChangeClient without NewClient answers 400 with a requirement message that names the
        /// parameter, and the stored record still has no client.
        /// </summary>
        [Fact]
        public void ARequiredParameterLeftOutAnswersItsMessageAndChangesNothing()
        {
            var record = Sdk.NewRecord("Brief");

            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/ChangeClient", "{}");

            Assert.Equal(400, reply.Status);
            Assert.Equal("SdkObjParameterRequirement: NewClient", reply.As<RecordsResponse>().ResponseStatus.Message);
            Assert.Null(Stored(record).Client);
        }
    }
}
