/*
 * Checks searching, user options, grid columns, messages and command defs against a live store.
 * Records are made straight through the Sdk helpers, each titled with a fresh random tag, so a
 * title clause matches only the records the test itself made. Most tests build the service classes
 * on a connection from Sdk.Connect. The streamed-search tests go through TestHost.Send instead,
 * because consecutive requests that share an Id must continue one search held by the pipeline.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using ServiceStack.Text;
using Record = IXVEVO.GARROLOR.ServiceModel.Record;
using Xunit;

namespace IXVEVO.GARROLOR.Service.Tests
{
    /// <summary>
    /// Searching, user options, messages and command defs. Only the streamed search has an entry in
    /// the pipeline; the rest is driven the way TrimSDKData drives it, on a connection of its own.
    /// </summary>
    public class SearchAndOptionsTests
    {
        /// <summary>
        /// An "t" followed by the first 10 hex digits of a dash-free GUID, 11 characters in all, so
        /// each test's titles are unique in a shared store.
        /// </summary>
        static string tag() => "t" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// The searcher, its property converter and the store all share the one connection passed
        /// in.
        /// </summary>
        static TrimSearch newSearch(SDK.Database db) => new TrimSearch(db, new PropertyConverter(db), new WebClientSearching());

        [Fact]
        public void ASearchByAClauseAndASortFindsTheTwoRecordsInSortOrder()
        {
            var t = tag();
            var alpha = Sdk.NewRecord(t + " Alpha");
            var beta = Sdk.NewRecord(t + " Beta");
            // Gamma lacks the tag, so it must fall outside the clause; that keeps TotalResults at
            // 2.
            Sdk.NewRecord("Gamma");

            var response = newSearch(Sdk.Connect()).Search<Record>(new PostSearch
            {
                TrimType = BaseObjectTypes.Record, q = "title:" + t, sortBy = new[] { "title-" }, Properties = { "RecordTitle" }
            });

            // The "title-" sort is expected to order titles descending, so Beta comes before
            // Alpha.
            Assert.Equal(new long[] { beta.Uri, alpha.Uri }, response.Results.Select(r => r.Uri));
            Assert.Equal(t + " Beta", (string)response.Results[0].Title);
            Assert.Equal(2, response.TotalResults);
        }

        [Fact]
        public void FormClausesAreJoinedByTheBooleanOperatorTheFormNames()
        {
            var t = tag();
            Sdk.NewRecord(t + " Alpha");
            var beta = Sdk.NewRecord(t + " Beta");
            // Both title values must hold under And, so only the record whose title has the tag
            // and "Beta" matches.
            var form = new NameValueCollection { { "title", t }, { "title", "Beta" }, { "BooleanOperator", "And" } };

            var response = newSearch(Sdk.Connect()).Search<Record>(new FormSearch { TrimType = BaseObjectTypes.Record }, new NameValueCollectionWrapper(form));

            Assert.Equal(new long[] { beta.Uri }, response.Results.Select(r => r.Uri));

            var first = Sdk.NewRecord(t + "a");
            var second = Sdk.NewRecord(t + "b");
            // A null key carries a raw search string. With no BooleanOperator named, the test
            // expects the two clauses to match either record, so both come back.
            var either = new NameValueCollection { { null, "title:" + t + "a" }, { "title", t + "b" } };
            var found = newSearch(Sdk.Connect()).Search<Record>(new FormSearch { TrimType = BaseObjectTypes.Record }, new NameValueCollectionWrapper(either));
            // The results are ordered by Uri before comparing, since no sort was asked for.
            Assert.Equal(new long[] { first.Uri, second.Uri }, found.Results.Select(r => r.Uri).OrderBy(u => u));
        }

        [Fact]
        public void ASearchStringThatDoesNotParseComesBackAsTheTitleWithoutResults()
        {
            // "nosuch" is no clause name. The expected outcome is an empty result with no error
            // status, and the parser's message is carried in SearchTitle.
            var response = newSearch(Sdk.Connect()).Search<Record>(new PostSearch { TrimType = BaseObjectTypes.Record, q = "nosuch:abc" });

            Assert.Empty(response.Results);
            Assert.Null(response.ResponseStatus);
            Assert.Contains("'nosuch' is not a search method", response.SearchTitle);
        }

        [Fact]
        public void AStreamedSearchServesItsResultsPageByPageUnderItsId()
        {
            var t = tag();
            var first = Sdk.NewRecord(t + " A");
            var second = Sdk.NewRecord(t + " B");
            var third = Sdk.NewRecord(t + " C");
            // The Id keys the stream across requests. With a pageSize of 2 over three records, the
            // same path sent twice yields two records, then one.
            var path = "/Record/Stream?Id=" + t + "&q=title:" + t + "&sortBy=title&pageSize=2&Properties=RecordTitle";

            var page1 = TestHost.Send("GET", path);
            var page2 = TestHost.Send("GET", path);

            Assert.Equal(200, page1.Status);
            var results = JsonObject.Parse(page1.Body).ArrayObjects("Results");
            Assert.Equal(new[] { first.Uri.ToString(), second.Uri.ToString() }, results.Select(r => r["Uri"]));
            Assert.Equal(t + " A", results[0].Object("RecordTitle")["Value"]);
            // The first page reports HasMoreItems as true; the second, last page reports false.
            Assert.Equal("true", JsonObject.Parse(page1.Body)["HasMoreItems"]);
            Assert.Equal(new[] { third.Uri.ToString() }, JsonObject.Parse(page2.Body).ArrayObjects("Results").Select(r => r["Uri"]));
            Assert.Equal("false", JsonObject.Parse(page2.Body)["HasMoreItems"]);
        }

        [Fact]
        public void AStreamedSearchKeepsItsDatabaseOpenUntilItsLastPage()
        {
            var t = tag();
            Sdk.NewRecord(t + " A");
            Sdk.NewRecord(t + " B");
            var path = "/Record/Stream?Id=" + t + "&q=title:" + t + "&pageSize=1";

            // Reply.Items holds the request's ITrimDatabase after the request ends. A missing
            // database is treated as disposed by the ?. and ??, so the assertion fails in that
            // case rather than throwing.
            var database = ((Interfaces.ITrimDatabase)TestHost.Send("GET", path).Items["__trimDatabase"]).Database;
            Assert.False(database?.IsDisposed ?? true, "disposed before page 2");
            var page2 = TestHost.Send("GET", path);

            Assert.Single(JsonObject.Parse(page2.Body).ArrayObjects("Results"));
            // The database must be disposed only once the last page has been served.
            Assert.True(database.IsDisposed);
        }

        [Fact]
        public void ALaterPageMustRepeatTheFirstRequestsSearch()
        {
            var t = tag();
            Sdk.NewRecord(t + " A");
            Sdk.NewRecord(t + " B");

            var page1 = TestHost.Send("GET", "/Record/Stream?Id=" + t + "&q=title:" + t + "&pageSize=1");
            // This reuses the Id with a different q. A later page must repeat the first request's
            // search, so the test expects a 400 naming parameter q.
            var other = TestHost.Send("GET", "/Record/Stream?Id=" + t + "&q=title:other&pageSize=1");

            Assert.Equal(200, page1.Status);
            Assert.Equal(400, other.Status);
            Assert.Contains("Parameter name: q", other.Body);
        }

        [Fact]
        public void AFavouriteSearchMethodsSetChangedIsReadBack()
        {
            // One method is given by clause name "title", the other by clause id.
            var options = new FavoriteSearchMethodsUserOptions
            {
                SearchClauses = new ClausesDictionary
                {
                    { BaseObjectTypes.Record, new List<SearchClauseOrFieldDef> { new SearchClauseOrFieldDef { ClauseName = "title" }, new SearchClauseOrFieldDef { ClauseId = "RecordNumber" } } }
                }
            };

            // The update takes the SDK's UserOptionSetIds, while GetOptions takes the service
            // model's. Each call gets a fresh connection, so the read goes back to the store.
            var updated = (UserOptionsResponse)new TrimDatabaseManager(Sdk.Connect()).UpdateUserOptions(options, SDK.UserOptionSetIds.FavoriteSearchMethodsUserOptions);
            var read = (UserOptionsResponse)new TrimDatabaseManager(Sdk.Connect()).GetOptions(UserOptionSetIds.FavoriteSearchMethodsUserOptions);

            foreach (var response in new[] { updated, read })
            {
                var methods = ((FavoriteSearchMethodsUserOptions)response.UserOptions).SearchClauses[BaseObjectTypes.Record];
                // Both the update's own response and the later read must show the name "title"
                // turned into its id "RecordTitle", in the order given.
                Assert.Equal(new[] { "RecordTitle", "RecordNumber" }, methods.Select(m => m.ClauseId));
            }
        }

        [Fact]
        public void TheOptionsLastSavedAsGlobalAreWhereAnotherUserStarts()
        {
            // Two global saves are made in turn; the last one, "title:Alpha", is the one expected
            // to stick.
            foreach (var filter in new[] { "title:Budget", "title:Alpha" })
                new TrimDatabaseManager(Sdk.Connect()).UpdateUserOptions(new TraySortAndFilterUserOptions { SaveAsGlobalSetting = true,
                    DefaultFavoriteFilter = new Dictionary<BaseObjectTypes, string> { { BaseObjectTypes.Record, filter } } }, SDK.UserOptionSetIds.TraySortAndFilterUserOptions);
            // A second connection to the same database is opened as the trusted user "second", who
            // saved none of these options.
            var other = new SDK.Database { Id = Sdk.Connect().Id, TrustedUser = "second" };
            other.Connect();

            var read = (UserOptionsResponse)new TrimDatabaseManager(other).GetOptions(UserOptionSetIds.TraySortAndFilterUserOptions);

            Assert.Equal("title:Alpha", ((TraySortAndFilterUserOptions)read.UserOptions).DefaultFavoriteFilter[BaseObjectTypes.Record]);
        }

        [Fact]
        public void ColumnsChosenForATypeAreItsGridColumnsFromThenOn()
        {
            // The lower-case "classificationParent" is expected back as "ClassificationParent",
            // with the chosen order kept.
            var chosen = new PropertyOrFieldDefList { new PropertyOrFieldDef { Id = "ClassificationRecordPattern" }, new PropertyOrFieldDef { Id = "classificationParent" } };

            new PropertyOrFieldDefFetch(Sdk.Connect()).Update(new PropertyOrFieldDefUpdate { TrimType = BaseObjectTypes.Classification, PropertiesAndFields = chosen });
            var grid = new PropertyOrFieldDefFetch(Sdk.Connect()).Fetch(new PropertyOrFieldDefDetails { TrimType = BaseObjectTypes.Classification });

            Assert.Equal(new[] { "ClassificationRecordPattern", "ClassificationParent" }, grid.PropertiesAndFields.Select(d => d.Id));
        }

        [Fact]
        public void TheMessagesOfTwoIdsAreReturnedByName()
        {
            // The test expects this pattern to select exactly these two message ids, each text
            // holding a "{0}" placeholder.
            var messages = new TrimMessages(Sdk.Connect()).GetMessages("^BlockedSearch|EnumNames$");

            Assert.Equal(new[] { "BlockedSearch", "EnumNames" }, messages.Keys.OrderBy(k => k));
            Assert.All(messages.Values, text => Assert.Contains("{0}", text));
        }

        [Fact]
        public void TheCommandDefsOfATypeAreThoseThatApplyToIt()
        {
            var manager = new TrimDatabaseManager(Sdk.Connect());

            // An empty id list is passed. The test expects the defs of every command that applies
            // to the type.
            var record = manager.GetCommandDefs(BaseObjectTypes.Record, new CommandIds[0]);
            var location = manager.GetCommandDefs(BaseObjectTypes.Location, new CommandIds[0]);

            var addNotes = record.Single(c => c.CommandId == CommandIds.TMOMenuAddNotes);
            Assert.Equal("Add Notes", addNotes.MenuEntryString);
            Assert.Equal(MenuItemTypes.CommandDef, addNotes.MenuItemType);
            // Check-out applies to records but not to locations, so it appears in one list only.
            Assert.Contains(record, c => c.CommandId == CommandIds.AENRecordMenuCheckOut);
            Assert.DoesNotContain(location, c => c.CommandId == CommandIds.AENRecordMenuCheckOut);
        }
    }
}
