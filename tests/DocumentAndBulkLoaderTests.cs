/*
 * Tests for streaming a stored document, building an HTML preview and archive, the placeholder
 * thumbnail, per-user upload folders and bulk loading. Most tests first store a record with a
 * checked-in text file through RecordWithText, then read it back through TrimDocumentStream,
 * DocumentBuilder or TrimDatabaseManager. Bulk loader tests post JSON to /BulkLoader through
 * TestHost and ask about the run with a GET on its history Uri. Background runs need
 * ListenAsTheBackgroundService first. It starts TestHost on a free loopback port once and records
 * that port in ServiceDefaults, which is state shared by every test and is guarded by a lock.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using IXVEVO.GARROLOR.Service.Utils;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;
using ServiceStack;
using Xunit;
using SDK = IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service.Tests
{
    public class DocumentAndBulkLoaderTests
    {
        /// <summary>A stored record with a text document checked in the way TrimSDKData's Post does.</summary>
        static SDK.Record RecordWithText(string text)
        {
            var record = Sdk.NewRecord("Notes");
            // A Guid in the name keeps concurrent tests from writing the same temp file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(path, text);
            // CheckinAs names the stored document notes.txt, and that name comes back later in the
            // Content-Disposition header.
            record.DoCheckin(path, new ServiceModel.Record { CheckinAs = "notes.txt" }, null, null);
            record.Save();
            // The record is fetched again by Uri so that callers see what was saved rather than
            // the object that was just built.
            return (SDK.Record)Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Record, record.Uri);
        }

        [Fact]
        public async System.Threading.Tasks.Task AFileCheckedInOnARecordIsDownloadedBack()
        {
            var record = RecordWithText("quarterly figures");
            // The rendition is made from the record's cached document, so its stream must hold the
            // same text.
            var rendition = record.ChildRenditions.NewRendition(record.DocumentPathInWGSCache, SDK.RenditionType.Longevity, "copy");
            var part = new byte[12];
            // Reading 9 bytes into offset 3 of a 12-byte buffer checks that the stream honours the
            // offset. The first 9 bytes of "quarterly figures" are "quarterly".
            Assert.Equal(9, TrimDocumentStream.GetStream(new ElectronicDocument(rendition)).Read(part, 3, 9));
            Assert.Equal("quarterly", Encoding.UTF8.GetString(part, 3, 9));

            using (var writer = TrimDocumentStream.GetWriter(new ElectronicDocument(record), Disposition.attachment, false, null, false))
            {
                // Reading 9 bytes must move Position to 9. The writer is then rewound, so the body
                // written below starts from the first byte.
                Assert.Equal(9, writer.Read(part, 0, 9));
                Assert.Equal(9, writer.Position);
                writer.Seek(0, SeekOrigin.Begin);
                // Each asynchronous write to this stream lands only after a delay, so a
                // WriteToAsync that returned before its writes finished would leave the body
                // short.
                var body = new NetworkLikeStream();
                await writer.WriteToAsync(body);
                Assert.Equal("quarterly figures", Encoding.UTF8.GetString(body.ToArray()));
                Assert.Equal("attachment; filename=\"notes.txt\"", writer.Options["Content-Disposition"]);
            }
        }

        [Fact]
        public void TheHtmlPreviewAndTextPageOfATextDocumentHoldItsText()
        {
            var record = RecordWithText("first line");
            // Temp is the work path that holds the caches, and the test's base directory is the
            // site path.
            var builder = new DocumentBuilder(record.Database, new CachePath(Path.GetTempPath(), AppDomain.CurrentDomain.BaseDirectory));

            // The archive is a zip file; it is unpacked below to read its default.html page.
            var archive = builder.GetHtmlArchive(new ElectronicDocument(record)).FileInfo.FullName;

            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.Compression.ZipFile.ExtractToDirectory(archive, folder);
            Assert.Contains("first line", File.ReadAllText(Path.Combine(folder, "default.html")));
            // An html folder is made under the unpacked folder, and its parent then serves as a
            // site path whose html\template.html the test controls.
            var server = Directory.CreateDirectory(Path.Combine(folder, "html")).Parent.FullName;
            // The template takes the record's title as {0} and the document text as {1}. The title
            // set below contains "&", so the check that follows proves the title is HTML-encoded
            // to "&amp;".
            File.WriteAllText(Path.Combine(server, "html", "template.html"), "<h1>{0}</h1>{1}");
            record.Title = "Profit & Loss";
            record.Save();
            var page = (string)new DocumentBuilder(record.Database, new CachePath(Path.GetTempPath(), server)).GetHtml(new ElectronicDocument(record)).Response;
            Assert.Contains("<h1>Profit &amp; Loss</h1>", page);
            Assert.Contains("first line", page);
            // The properties query asks for HasValidHtml and TextPage only. HasValidHtml comes
            // back wrapped as {"Value":true}, and TextPage holds the document's text.
            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/AddToRecycleBin?properties=HasValidHtml,TextPage", "{}");
            Assert.Contains("\"HasValidHtml\":{\"Value\":true}", reply.Body);
            Assert.Equal("first line", reply.As<RecordsResponse>().Results.Single().TextPage);
            // A record stored without any document has a null TextPage.
            var empty = TestHost.Send("POST", "/Record/" + Sdk.NewRecord("Paper").Uri + "/AddToRecycleBin?properties=TextPage", "{}");
            Assert.Null(empty.As<RecordsResponse>().Results.Single().TextPage);

            // A preview of a record deleted meanwhile fails each time, and holds no lock on it after.
            var gone = new ElectronicDocument(RecordWithText("gone"));
            // The record is deleted through its own lookup, while the ElectronicDocument built
            // before the delete still names it.
            Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Record, gone.Uri).Delete();
            Assert.Throws<SDK.TrimException>(() => builder.GetHtmlString(gone, ""));
            Assert.Throws<SDK.TrimException>(() => builder.GetHtmlArchive(gone));
            Assert.Throws<SDK.TrimException>(() => builder.GetHtmlString(gone, ""));
        }

        [Fact]
        public async System.Threading.Tasks.Task ARecordWithoutAThumbnailGetsThePlaceholderImage()
        {
            var record = RecordWithText("no picture here");

            // The record has a text document but no thumbnail of its own, so a 256-pixel-wide PNG
            // placeholder is expected.
            var thumbnail = new TrimDatabaseManager(record.Database).GetThumbnail(record);

            Assert.Equal("image/png", thumbnail.ContentType);
            var png = new MemoryStream();
            await thumbnail.WriteToAsync(png);
            using (var image = new Bitmap(new MemoryStream(png.ToArray())))
                Assert.Equal(256, image.Width);
        }

        [Fact]
        public void AnUploadPathIsRefusedInAnotherUsersFolder()
        {
            var user = new SDK.Location(Sdk.Connect(), SDK.LocationType.Person);
            user.Save();
            // The Uri after the user's own serves as some other user's folder name.
            var other = (user.Uri + 1).ToString();
            var basePath = Path.GetTempPath();

            // A path inside ForUser\<own Uri> is accepted, and the resolved path keeps the file
            // name.
            Assert.EndsWith("scan.tif", new TempFile(@"ForUser\" + user.Uri + @"\scan.tif", false, basePath, user).Path);
            Assert.Throws<ApplicationException>(() => new TempFile(@"ForUser\" + other + @"\scan.tif", false, basePath, user).Path);
            // A path without the ForUser prefix is refused even when it names another user's
            // folder.
            Assert.Throws<ApplicationException>(() => new TempFile(other + @"\scan.tif", false, basePath, user).Path);
            // A folder whose name only begins with the user's Uri is refused. For Uri 12, the
            // folder "120" starts with "12" but is a different folder.
            Assert.Throws<ApplicationException>(() => new TempFile(@"ForUser\" + user.Uri + @"0\scan.tif", false, basePath, user).Path);
        }

        [Fact]
        public void ABulkLoadStoresTwoLocationsAndTwoRecordsAndAnswersTheRun()
        {
            // The load needs an origin of the BulkLoader type; the test sends its Uri as the run's
            // Origin.
            var origin = new SDK.Origin(Sdk.Connect(), SDK.OriginType.BulkLoader) { Name = "Import" };
            origin.Save();
            var recordType = Sdk.NewRecord("type holder").RecordType;
            // The JSON is left open after "Loaded ", so appending one"}} and two"}} completes two
            // records titled "Loaded one" and "Loaded two".
            var record = "{\"RecordRecordType\":{\"Uri\":" + recordType.Uri + "},\"RecordTitle\":{\"Value\":\"Loaded ";

            var reply = TestHost.Send("POST", "/BulkLoader", "{\"Origin\":{\"Uri\":" + origin.Uri + "},"
                + "\"LocationsToImport\":[{\"LocationType\":{\"Value\":\"Organization\"}},{\"LocationType\":{\"Value\":\"Position\"}}],"
                + "\"RecordsToImport\":[" + record + "one\"}}," + record + "two\"}}]}");

            // The whole reply is passed as the failure message, so a failed run shows its status
            // and body.
            Assert.True(reply.Status == 200, reply.ToString());
            var history = reply.As<BulkLoaderResponse>().History;
            Assert.Equal(2L, history.RecordsCreated.Value);
            Assert.Equal(2L, history.LocationsCreated.Value);
            var search = new SDK.TrimMainObjectSearch(Sdk.Connect(), SDK.BaseObjectTypes.Record);
            search.SelectAll();
            var titles = search.Cast<SDK.Record>().Select(r => r.Title).ToList();
            Assert.Contains("Loaded one", titles);
            Assert.Contains("Loaded two", titles);
            // The history reports whether the run is still going. A load made in the foreground
            // has already ended by the time it answers, so Value is false.
            Assert.False(TestHost.Send("GET", "/BulkLoader?historyUri=" + history.Uri).As<BooleanWithReason>().Value);
        }

        [Fact]
        public void ABulkLoadWithoutAnOriginIsABadRequestInTheForegroundAndInTheBackground()
        {
            foreach (var background in new[] { false, true })
            {
                // A background load needs the bulk loader port to be listening before the request
                // is posted.
                if (background) ListenAsTheBackgroundService();
                var reply = TestHost.Send("POST", "/BulkLoader", "{\"ProcessInBackground\":" + background.ToString().ToLower() + ",\"RecordsToImport\":[{\"RecordTitle\":{\"Value\":\"x\"}}]}");

                // A missing Origin gives the same 400 with the same message in both modes, which
                // shows the request is checked before any background run would start.
                Assert.Equal(400, reply.Status);
                Assert.Contains("Origin not sent.", reply.Body);
            }
        }

        [Fact]
        public void ABackgroundLoadRunsAsTheForwardedLoginAndEnds()
        {
            var client = new WebClient { BaseAddress = ListenAsTheBackgroundService() };
            // The userToImpersonate header carries the login the background run acts as; the
            // record's Creator is checked against it at the end.
            client.Headers.Add("userToImpersonate", "registrar");
            var origin = Sdk.Saved(new SDK.Origin(Sdk.Connect(), SDK.OriginType.BulkLoader) { Name = "Nightly" });
            var recordType = Sdk.NewRecord("type holder").RecordType;

            var history = client.UploadString("BulkLoader", "{\"Origin\":{\"Uri\":" + origin.Uri + "},\"RecordsToImport\":[{\"RecordRecordType\":{\"Uri\":"
                + recordType.Uri + "},\"RecordTitle\":{\"Value\":\"Loaded overnight\"}}]}").FromJson<BulkLoaderResponse>().History;

            // The history is polled until its Value turns false. The loop fails if the run is
            // still going after ten seconds.
            var until = DateTime.Now.AddSeconds(10);
            while (TestHost.Send("GET", "/BulkLoader?historyUri=" + history.Uri).As<BooleanWithReason>().Value)
                Assert.True(DateTime.Now < until, "the run never ended");
            var search = new SDK.TrimMainObjectSearch(Sdk.Connect(), SDK.BaseObjectTypes.Record);
            search.SelectAll();
            Assert.Equal("registrar", search.Cast<SDK.Record>().Single(r => r.Title == "Loaded overnight").Creator.LogsInAs);
        }

        /// <summary>A response stream whose asynchronous writes land a moment later, as a network stream's do.</summary>
        class NetworkLikeStream : MemoryStream
        {
            public override async System.Threading.Tasks.Task WriteAsync(byte[] buffer, int offset, int count, System.Threading.CancellationToken token)
            {
                // The delay comes before the synchronous Write, so the bytes appear only once the
                // returned task completes.
                await System.Threading.Tasks.Task.Delay(100);
                Write(buffer, offset, count);
            }
        }

        /// <summary>The test host also listens on the bulk loader port, as the background service.</summary>
        static string ListenAsTheBackgroundService()
        {
            // The lock keeps two tests from both seeing port 0 and each starting a listener.
            lock (typeof(DocumentAndBulkLoaderTests))
            {
                // A BulkLoaderPort of 0 means no listener has been started yet; later calls reuse
                // the stored port.
                if (ServiceDefaults.Instance.BulkLoaderPort == 0)
                {
                    // Binding to port 0 lets the system pick a free loopback port. The probe is
                    // stopped before TestHost starts on that port.
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    TestHost.Instance.Start("http://localhost:" + port + "/");
                    // The port is stored only after the host has started, so a call that returns a
                    // url always finds something listening there.
                    ServiceDefaults.Instance.BulkLoaderPort = port;
                }
                return "http://localhost:" + ServiceDefaults.Instance.BulkLoaderPort + "/";
            }
        }
    }
}
