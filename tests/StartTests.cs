/*
 * Sends a recycle-bin action for a new record through the test host's pipeline. It then checks
 * both the JSON reply and the record as read back on a fresh connection.
 */
using IXVEVO.GARROLOR.ServiceModel;
using Xunit;

namespace IXVEVO.GARROLOR.Service.Tests
{
    public class StartTests
    {
        [Fact]
        public void AnActionPostedThroughThePipelineChangesTheStoredRecord()
        {
            var record = Sdk.NewRecord("Minutes");

            var reply = TestHost.Send("POST", "/Record/" + record.Uri + "/AddToRecycleBin", "{\"Reason\":\"duplicate\"}");

            Assert.Equal(200, reply.Status);
            var response = reply.As<RecordsResponse>();
            Assert.Equal((long)record.Uri, response.Results[0].Uri);
            // A fresh connection reads what the store now holds, not the object the test created.
            var stored = (SDK.Record)Sdk.Connect().FindTrimObjectByUri(SDK.BaseObjectTypes.Record, record.Uri);
            Assert.True(stored.IsInRecycleBin);
            Assert.Equal("duplicate", stored.RecycleBinReason);
        }
    }
}
