/*
 * Drives the action services of workflows, record actions, requests, censuses, consignments,
 * holds, locations, definitions, keywords, origins and schedules. Each test posts JSON to
 * "/{type}/{uri}/{action}" through TestHost and then reads the object back through Sdk.Stored to
 * check that the change was saved. Post checks for a 200 reply that names the object. Ref writes
 * the {"Uri":n} references that actions take as arguments. MadeFor finds objects the database
 * created as side effects of a consignment. The tests share one database, so record searches use
 * odd title markers such as QZC, HLD or QZR to match only the records their own test made.
 */
using System.Linq;
using IXVEVO.GARROLOR.ServiceModel;
using Xunit;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.Tests
{
    /// <summary>The action services on the object types other than records, through the pipeline.</summary>
    public class ObjectActionTests
    {
        /// <summary>Posts the action to the object and checks the answer is that object; returns the stored object.</summary>
        static T Post<T>(T obj, string action, string json = "{}") where T : SDK.TrimMainObject
        {
            // The path comes from the object's TrimType and Uri, followed by the action name.
            var reply = TestHost.Send("POST", "/" + obj.TrimType + "/" + obj.Uri + "/" + action, json);
            Assert.True(reply.Status == 200, action + ": " + reply);
            // The closing brace pins the whole number. For Uri 5 the text "Uri":5} matches, while
            // a reply naming Uri 50 would not.
            Assert.Contains("\"Uri\":" + obj.Uri + "}", reply.Body);
            // The stored copy is returned, so callers assert on what was saved rather than on the
            // instance they passed in.
            return Sdk.Stored(obj);
        }

        /// <summary>The stored objects of the type made for a consignment (after it, in Uri order).</summary>
        static T[] MadeFor<T>(SDK.Consignment consignment, System.Func<T, SDK.Consignment> of) where T : SDK.TrimMainObject
        {
            var db = Sdk.Connect();
            // The model type's name picks the object type. For example, ConsignmentApprover maps
            // to BaseObjectTypes.ConsignmentApprover, and a type with no enum member of that name
            // makes Enum.Parse throw.
            var type = (SDK.BaseObjectTypes)System.Enum.Parse(typeof(SDK.BaseObjectTypes), typeof(T).Name);
            // Only the 40 Uris right after the consignment are probed. Lookups that return nothing
            // or an object of another type are dropped, and so is any object linked to a different
            // consignment.
            return Enumerable.Range(1, 40).Select(i => db.FindTrimObjectByUri(type, consignment.Uri + i) as T)
                .Where(o => o != null && of(o)?.Uri.Value == consignment.Uri.Value).ToArray();
        }

        static SDK.Consignment NewConsignment(SDK.Database db, string recordSearch, SDK.Location approver)
        {
            var filter = new SDK.TrimMainObjectSearch(db, SDK.BaseObjectTypes.Record);
            filter.SetSearchString(recordSearch);
            // The record search sets which records the consignment covers, and its one approver is
            // the location passed in. The search string also serves as the consignment's Number.
            return new SDK.Consignment(db, SDK.DisposalType.Transfer, null, filter, false, false, false, false, false, new SDK.LocationList(new[] { approver })) { Number = recordSearch };
        }

        static string Ref(SDK.TrimMainObject obj) => "{\"Uri\":" + obj.Uri + "}";

        [Fact]
        public void WorkflowActivitiesAndLocksChangeTheStoredWorkflow()
        {
            var db = Sdk.Connect();
            var template = Sdk.Saved(new SDK.WorkflowTemplate(db) { Name = "Review" });
            var workflow = Sdk.Saved(template.NewWorkflow(Sdk.NewRecord("Report")));
            var draft = Sdk.Saved(workflow.NewActivity());
            var check = Sdk.Saved(workflow.NewActivity());
            var boss = Sdk.Saved(new SDK.Location(db) { Name = "Boss" });

            // The draft activity is started, completed and uncompleted in that order; the reason
            // sent with the uncomplete is stored.
            Assert.True(Post(draft, "StartActivity").IsStarted);
            Assert.True(Post(draft, "CompleteActivity").IsComplete);
            Assert.Equal("typo", Post(draft, "UncompleteActivity", "{\"Reason\":\"typo\"}").UncompleteReason);
            // Acquiring assigns the activity to the connected user, relinquishing clears the
            // assignee, and reassigning hands it to the location sent.
            Assert.Equal(db.CurrentUser.Uri, Post(check, "AcquireActivity").AssignedTo.Uri);
            Assert.Null(Post(check, "RelinquishActivity").AssignedTo);
            Assert.Equal(boss.Uri, Post(check, "ReassignActivity", "{\"newAssignee\":" + Ref(boss) + "}").AssignedTo.Uri);
            Assert.True(Post(check, "AuthorizeActivity").IsAuthorized);
            Assert.Equal("late", Post(check, "RejectActivity", "{\"reasonForRejection\":\"late\"}").RejectionReason);
            Assert.Equal("away", Post(check, "SuspendActivity", "{\"reasonForSuspension\":\"away\",\"durationOfSuspension\":2}").SuspendReason);
            Assert.False(Post(check, "ResumeActivity").IsSuspended);
            // The rollback names the draft's ActivityId as its target. Afterwards the draft is no
            // longer started and carries the rollback reason as its UncompleteReason.
            Post(check, "RollbackActivity", "{\"activityIdToRollbackTo\":" + draft.ActivityId + ",\"reasonForRollback\":\"again\"}");
            Assert.False(Sdk.Stored(draft).IsStarted);
            Assert.Equal("again", Sdk.Stored(draft).UncompleteReason);

            Assert.True(Post(workflow, "LockWorkflow").IsLocked);
            Assert.False(Post(workflow, "UnlockWorkflow").IsLocked);
            Assert.True(Post(template, "LockWorkflowTemplate").IsLocked);
            Assert.False(Post(template, "UnlockWorkflowTemplate").IsLocked);
        }

        [Fact]
        public void RecordActionsRequestsAndCensusAreCompleted()
        {
            var db = Sdk.Connect();
            var record = Sdk.NewRecord("Permit");
            var action = record.InsertAction(Sdk.Saved(new SDK.ActionDef(db) { Name = "Sign", DurationDays = 2 }), null, SDK.AssigneeOption.UseActionDefault, SDK.InsertPos.AtEnd);
            record.Save();
            var clerk = Sdk.Saved(new SDK.Location(db) { Name = "Clerk" });

            // Dates are sent wrapped in an object under a DateTime key, not as a bare string.
            Assert.True(Post(action, "CompleteRecordAction", "{\"CompletionDate\":{\"DateTime\":\"2026-03-01T10:00:00\"}}").IsComplete);
            Assert.False(Post(action, "UncompleteRecordAction").IsComplete);
            Assert.Equal(clerk.Uri, Post(action, "ReassignRecordAction", "{\"NewAssignee\":" + Ref(clerk) + "}").Assignee.Uri);
            // A JSON number of 12.5 is stored as the action's cost and read back as decimal 12.5.
            Assert.Equal(12.5m, (decimal)Post(action, "SetRecordActionCost", "{\"newCost\":12.5}").Cost);

            Assert.True(Post(Sdk.Saved(new SDK.Request(SDK.RequestTypes.Standard, record, SDK.RequestPriority.Normal)), "CompleteRequest").IsComplete);
            var census = Post(Sdk.Saved(new SDK.Census(db) { Name = "Basement" }), "Complete", "{\"CompletionDate\":{\"DateTime\":\"2026-02-01T09:00:00\"}}");
            Assert.True(census.IsComplete);
            // The completion time sent comes back unchanged as the census's DateCompleted.
            Assert.Equal(new System.DateTime(2026, 2, 1, 9, 0, 0), census.DateCompleted.ToDateTime());
        }

        [Fact]
        public void ConsignmentApprovalsRejectionsIssuesAndTransfer()
        {
            var db = Sdk.Connect();
            var records = Enumerable.Range(1, 4).Select(i => Sdk.NewRecord("Crate QZC" + i)).ToArray();
            var shelf = Sdk.NewRecord("Shelf");
            // Only the first two crates are placed in the shelf container; the examination later
            // finds the issues these containers raise.
            foreach (var r in records.Take(2)) { r.SetContainer(shelf, false); r.Save(); }
            var archivist = Sdk.Saved(new SDK.Location(db) { Name = "Archivist" });
            var deputy = Sdk.Saved(new SDK.Location(db) { Name = "Deputy" });
            var consignment = Sdk.Saved(NewConsignment(db, "title:QZC*", archivist));
            // Exactly one approver object is expected, made for the consignment's single approver
            // location.
            var approver = MadeFor<SDK.ConsignmentApprover>(consignment, a => a.Consignment).Single();

            // The same approver is approved, rejected with a reason, reset to Pending and then
            // handed to the deputy.
            Assert.Equal(SDK.ConsignmentApprovalStatus.Approved, Post(approver, "ApproveConsignment").Status);
            Assert.Equal("early", Post(approver, "RejectConsignment", "{\"ReasonForRejection\":\"early\"}").RejectionReason);
            Assert.Equal(SDK.ConsignmentApprovalStatus.Pending, Post(approver, "Reset").Status);
            Assert.Equal(deputy.Uri, Post(approver, "Reassign", "{\"NewApprover\":" + Ref(deputy) + "}").Approver.Uri);

            Assert.Equal(SDK.ConsignmentRejectionStatus.Confirmed, Post(Sdk.Saved(new SDK.ConsignmentRejection(records[2], "keep")), "ConfirmConsignmentRejection").Status);
            Assert.Equal(SDK.ConsignmentRejectionStatus.Cancelled, Post(Sdk.Saved(new SDK.ConsignmentRejection(records[0], "oops")), "CancelConsignmentRejection").Status);
            Post(consignment, "RemoveRecord", "{\"RecordToRemove\":" + Ref(records[3]) + "}");

            // Running the examination sets DateExamined and creates two issues for the
            // consignment.
            Assert.False(Post(consignment, "RunExaminationProcess").DateExamined.IsClear);
            var issues = MadeFor<SDK.ConsignmentIssue>(consignment, i => i.Consignment);
            Assert.Equal(2, issues.Length);
            // Resolving the first issue by taking its record out of the container leaves the first
            // crate with no container.
            Assert.True(Post(issues[0], "ResolveByRemovingRecordFromContainer").IsResolved);
            Assert.Null(Sdk.Stored(records[0]).Container);
            Post(issues[0], "RemoveIfResolved");
            // RemoveIfResolved deletes a resolved issue, so the stored lookup finds nothing.
            Assert.Null(Sdk.Stored(issues[0]));
            Assert.True(Post(issues[1], "ResolveByRemovingRecord").IsResolved);

            Assert.True(Post(consignment, "SetArchivistReviewComplete").ArchivistReviewComplete);
            var logType = Sdk.Saved(new SDK.RecordType(db) { Name = "Log" });
            // Preparing a transfer and running a disposal both take the record type and container
            // used for their log records.
            var logs = "{\"LogRecordType\":" + Ref(logType) + ",\"LogContainer\":" + Ref(shelf) + "}";
            Assert.True(Post(consignment, "PrepareForTransfer", logs).IsPreparedForTransfer);
            Assert.True(Post(consignment, "CompleteTransfer").IsComplete);
            // Only the first crate ends with a Transfer disposition; the other three crates stay
            // at None.
            Assert.Equal("Transfer None None None", string.Join(" ", records.Select(r => Sdk.Stored(r).Disposition)));

            var last = Sdk.NewRecord("Crate QZD");
            // DoDisposal takes a fresh consignment all the way through in one call, and the single
            // matching crate ends as Transfer.
            Assert.True(Post(Sdk.Saved(NewConsignment(db, "title:QZD", archivist)), "DoDisposal", logs).IsComplete);
            Assert.Equal("Transfer", Sdk.Stored(last).Disposition.ToString());
        }

        [Fact]
        public void HoldsAnswerHowManyRecordsTheyTookOrReleased()
        {
            Sdk.NewRecord("Evidence HLDA");
            Sdk.NewRecord("Evidence HLDB");
            var hold = Sdk.Saved(new SDK.Hold(Sdk.Connect()) { Name = "Audit" });

            // The local function returns AddedCount from the first result of each hold action.
            long? Count(string action, string json) => TestHost.Send("POST", "/Hold/" + hold.Uri + "/" + action, json).As<HoldsResponse>().Results[0].AddedCount;
            // Both HLDA and HLDB match title:HLD*, so 2 are added. Removing HLDA leaves 1,
            // clearing the hold then removes that 1, and clearing it again removes 0.
            Assert.Equal(2, Count("AddRecordsToHold", "{\"RecordSelectionString\":\"title:HLD*\"}"));
            Assert.Equal(1, Count("RemoveRecordsFromHold", "{\"RecordSelectionString\":\"title:HLDA\"}"));
            Assert.Equal(1, Count("RemoveAllRecordsFromHold", "{}"));
            Assert.Equal(0, Count("RemoveAllRecordsFromHold", "{}"));
        }

        [Fact]
        public void LocationsAreRelatedDeactivatedAndGivenPermissionsAndAddresses()
        {
            var db = Sdk.Connect();
            var team = Sdk.Saved(new SDK.Location(db, SDK.LocationType.Organization) { Name = "Team" });
            var staff = Sdk.Saved(new SDK.Location(db) { Name = "Staff" });
            // The body carries the relationship type under both casings, so one body serves the
            // add action and all three removal actions.
            var memberOf = "{\"RelatedLocation\":" + Ref(team) + ",\"RelationshipType\":\"MemberOf\",\"relationshipType\":\"MemberOf\"}";

            // Each removal action undoes the same AddRelationship, shown by the team's
            // PossiblyHasSubordinates flag turning on and then off again.
            foreach (var removal in new[] { "RemoveRelationshipByType", "RemoveRelationship", "RemoveAllRelationships" })
            {
                Post(staff, "AddRelationship", memberOf);
                Assert.True(Sdk.Stored(team).PossiblyHasSubordinates);
                Post(staff, removal, memberOf);
                Assert.False(Sdk.Stored(team).PossiblyHasSubordinates);
            }
            Assert.True(Post(staff, "SetPermission", "{\"Permission\":\"CreateRecords\",\"TurnOn\":true}").HasPermission(SDK.UserPermissions.CreateRecords));
            Assert.False(Post(staff, "Deactivate").IsActive);
            var address = Post(Sdk.Saved(new SDK.LocationEAddress(db) { Location = staff }), "SetEmailAddress",
                "{\"EmailAddressString\":\"staff@example.org\",\"EmailName\":\"Staff\",\"EmailAddressType\":\"Smtp\"}");
            // NameString joins the EmailName and the address, with the address in angle brackets.
            Assert.Equal("Staff <staff@example.org>", address.NameString);
        }

        [Fact]
        public void DefinitionsChangeWhatTheyApplyTo()
        {
            var db = Sdk.Connect();
            var field = Sdk.Saved(new SDK.FieldDefinition(db) { Name = "Colour" });
            var recordType = Sdk.Saved(new SDK.RecordType(db) { Name = "Painting" });
            var useField = "{\"UserField\":" + Ref(field) + "}";
            // Using and then no longer using the field on a record type switches whether the field
            // counts as used for records.
            Post(recordType, "SetUsesField", useField);
            Assert.True(Sdk.Stored(field).IsUsedForAny(SDK.BaseObjectTypes.Record));
            Post(recordType, "RemoveUsesField", useField);
            Assert.False(Sdk.Stored(field).IsUsedForAny(SDK.BaseObjectTypes.Record));
            Assert.True(Post(field, "SetIsUsedFor", "{\"IsUsedForObjectType\":\"Location\"}").IsUsedForAny(SDK.BaseObjectTypes.Location));
            Assert.False(Post(field, "RemoveIsUsedFor", "{\"IsUsedForObjectType\":\"Location\"}").IsUsedForAny(SDK.BaseObjectTypes.Location));
            // With includeThisType set to false, the Position location type becomes invalid for
            // the field.
            Assert.False(Post(field, "SetValidLocationType", "{\"locType\":\"Position\",\"includeThisType\":false}").IsLocationTypeValid(SDK.LocationType.Position));

            Assert.True(Post(recordType, "EnableAllActiveAuditEvents").IsActiveAuditEventEnabled(SDK.Events.RecordViewed));
            // The switch for a single audit event overrides the enable-all action that came before
            // it.
            Assert.False(Post(recordType, "EnableOneActiveAuditEvent", "{\"activeAuditEventType\":\"RecordViewed\",\"isEnabled\":false}").IsActiveAuditEventEnabled(SDK.Events.RecordViewed));

            var plant = Sdk.Saved(new SDK.Keyword(db) { Name = "Plant" });
            var tree = Sdk.Saved(new SDK.Keyword(db) { Name = "Tree" });
            // A Broader relationship from the tree keyword to the plant keyword gives the plant
            // subordinates, which is read through Refresh asking only for that property.
            Post(tree, "AddKeywordRelationship", "{\"relatedKeyword\":" + Ref(plant) + ",\"relationshipType\":\"Broader\"}");
            Assert.Contains("\"PossiblyHasSubordinates\":true", TestHost.Send("POST", "/Keyword/" + plant.Uri + "/Refresh?properties=PossiblyHasSubordinates", "{}").Body);
            Post(tree, "RemoveKeywordRelationship", "{\"relatedKeyword\":" + Ref(plant) + "}");

            var oldSchedule = Sdk.Saved(new SDK.Schedule(db) { Name = "Keep 5" });
            var newSchedule = Sdk.Saved(new SDK.Schedule(db) { Name = "Keep 7" });
            var finance = Sdk.Saved(new SDK.Classification(db) { Name = "Finance", RetentionSchedule = oldSchedule });
            var archive = Sdk.Saved(new SDK.Classification(db) { Name = "Archive" });
            Assert.Equal(archive.Uri, Post(finance, "MoveClassification", "{\"newParent\":" + Ref(archive) + "}").Parent.Uri);
            // Replacing the old schedule with makeScheduleInactive set deactivates it, and it
            // moves the classification that used it over to the new schedule.
            Assert.False(Post(oldSchedule, "ReplaceReferences", "{\"replacement\":" + Ref(newSchedule) + ",\"makeScheduleInactive\":true}").IsActive);
            Assert.Equal(newSchedule.Uri, Sdk.Stored(finance).RetentionSchedule.Uri);
        }

        [Fact]
        public void OriginsSynchronisationAndAnyObjectActions()
        {
            var db = Sdk.Connect();
            var origin = Sdk.Saved(new SDK.Origin(db, SDK.OriginType.Folder) { Name = "Scans" });
            var run = Sdk.Saved(origin.StartBatch("scanner"));
            // The batch's totals come from the EndBatch arguments: 3 records created and 1 in
            // error.
            Post(origin, "EndBatch", "{\"BatchIdentifier\":" + Ref(run) + ",\"TotalRecordsCreated\":3,\"TotalRecordsInError\":1}");
            Assert.Equal(3, Sdk.Stored(run).RecordsCreated);
            Assert.Equal(1, Sdk.Stored(run).RecordsInError);
            Assert.False(Post(Sdk.Saved(new SDK.SharePointItem(db) { Name = "Site", NeedsSynchronization = true }), "ResetSynchronizationFlag").NeedsSynchronization);

            var visitor = Sdk.Saved(new SDK.Location(db) { Name = "Visitor" });
            // Only the end of the active range is checked, against the ValidToDate sent.
            var range = Post(visitor, "SetActiveDateRange", "{\"ValidFromDate\":{\"DateTime\":\"2026-01-01T00:00:00\"},\"ValidToDate\":{\"DateTime\":\"2026-06-30T00:00:00\"}}");
            Assert.Equal(new System.DateTime(2026, 6, 30), range.DateActiveTo.ToDateTime());
            Assert.Equal("Visitor", Post(visitor, "Refresh").NameString);
        }

        [Fact]
        public void EachModelMemberReadsThePropertyItStandsFor()
        {
            var db = Sdk.Connect();
            var record = Sdk.NewRecord("Lease QZR");
            // The local function asks Refresh for the named properties and reads the single result
            // as model type T. It checks that each property name fills the matching model member,
            // such as JurisdictionComments filling Comments.
            T Read<T>(SDK.TrimMainObject obj, string properties) =>
                TestHost.Send("POST", "/" + obj.TrimType + "/" + obj.Uri + "/Refresh?properties=" + properties, "{}").As<TrimMainObjectSearchResponse<T>>().Results.Single();

            var request = Read<Request>(Sdk.Saved(new SDK.Request(SDK.RequestTypes.Service, record, SDK.RequestPriority.High)), "RequestType,RequestPriority,RequestFrequencyType");
            Assert.Equal(RequestTypes.Service, request.RequestType.Value);
            Assert.Equal(RequestPriority.High, request.Priority.Value);
            // A request made without a frequency reads back the default FrequencyType.
            Assert.Equal(default(FrequencyType), request.FrequencyType.Value);
            // A recurring request every 2 weeks reads back Weeks and 2 through the two frequency
            // properties.
            var recurring = Read<Request>(Sdk.Saved(new SDK.Request(record, SDK.FrequencyType.Weeks, 2, new SDK.TrimDateTime(2027, 1, 1))), "RequestFrequencyType,RequestFrequencyNumber");
            Assert.Equal(FrequencyType.Weeks, recurring.FrequencyType.Value);
            Assert.Equal(2, recurring.Frequency.Value);
            Assert.Equal((long)db.CurrentUser.Uri, Read<UserLabel>(Sdk.Saved(new SDK.UserLabel(db) { Name = "Mine" }), "UserLabelOwner").Owner.Uri);
            Assert.Equal("north note", Read<Jurisdiction>(Sdk.Saved(new SDK.Jurisdiction(db) { Name = "North", Notes = "north note" }), "JurisdictionComments").Comments);
            Assert.Equal(OriginType.Folder, Read<Origin>(Sdk.Saved(new SDK.Origin(db, SDK.OriginType.Folder) { Name = "Inbox" }), "OriginType").TypeOfOrigin.Value);
            var consignment = Sdk.Saved(NewConsignment(db, "title:QZR", Sdk.Saved(new SDK.Location(db) { Name = "Keeper" })));
            Assert.Equal(DisposalType.Transfer, Read<Consignment>(consignment, "Consignment_Disposal").DisposalMethod.Value);
            var rejection = Sdk.Saved(new SDK.ConsignmentRejection(record, "keep"));
            Assert.Equal((long)record.Uri, Read<ConsignmentRejection>(rejection, "ConsignmentReject_RecordUri").Record.Uri);
        }

        [Fact]
        public void AMissingArgumentIsRefusedBeforeAnythingChanges()
        {
            var db = Sdk.Connect();
            var finance = Sdk.Saved(new SDK.Classification(db) { Name = "Ledgers" });

            // An empty body leaves out the required newParent argument.
            var reply = TestHost.Send("POST", "/Classification/" + finance.Uri + "/MoveClassification", "{}");

            Assert.Equal(400, reply.Status);
            Assert.Contains("NewParentRequired", reply.Body);
            // The classification still has no parent, which shows the refusal happened before any
            // change was saved.
            Assert.Null(Sdk.Stored(finance).Parent);
        }
    }
}
