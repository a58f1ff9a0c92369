/*
 * Tests record operations on the Helpdesk project: creating, updating, reading and deleting an
 * issue, copying records by a WHERE clause with default values, copying sub-records, and
 * round-tripping field values through a string. Rows flattens query results to "|"-joined strings
 * for comparison.
 */
using System.Data;
using System.Linq;
using System.Web;
using Xunit;

namespace WelraVan.Tests
{
    public class RecordTests
    {
        private static string[] Rows(VNProject oProject, string sSQL)
        {
            // Each row's values are joined with "|", so {4, "Printer jams", "Copied"} becomes
            // "4|Printer jams|Copied".
            return oProject.ExecuteQuery(sSQL).Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        [Fact]
        public void IssueIsCreatedUpdatedReadAndDeleted()
        {
            MqIssueManager oIssues = new MqIssueManager(Census.OpenHelpdesk());

            // Values are given as "fieldID=value" pairs joined by ";". The sample already has
            // records 1 to 3, so the new one gets 4.
            int iID = oIssues.CreateIssue("2=Mouse broken;5=Open;3=2");
            Assert.Equal(4, iID);
            Assert.True(oIssues.UpdateIssue(iID, "5=Closed"));
            // GetInfo answers with the requested names, in the requested order.
            Assert.Equal("Title=Mouse broken;Status=Closed;nOriginator=2", oIssues.GetInfo(iID, "Title;Status;nOriginator"));
            Assert.True(oIssues.DeleteIssue(iID));
            // A second delete of the same ID returns false.
            Assert.False(oIssues.DeleteIssue(iID));
        }

        [Fact]
        public void RecordsThatMeetTheWhereAreCopiedWithTheDefaults()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            VNProject oProject = oCore.CurrentProject;

            VNDtsRecords oRecords = new VNDtsRecords(oCore.CenSessionApp, oProject);
            Assert.Equal(new[] { 1, 3 }, oRecords.GetIDs("[tStatus] = 'Open'"));
            // Open records 1 and 3 become 4 and 5, and "5=Copied" overrides field 5 (status) in
            // the copies.
            oRecords.Copy("[tStatus] = 'Open'", "5=Copied");
            // With no defaults, record 2 keeps its status Closed in copy 6. The WHERE for 99
            // matches nothing, so no row is added.
            oProject.Records.Copy("[nID] = 2", "");
            oProject.Records.Copy("[nID] = 99", "5=Copied");

            Assert.Equal(new[] { "4|Printer jams|Copied", "5|Draft request|Copied", "6|No network|Closed" },
                         Rows(oProject, "SELECT [nID], [tName], [tStatus] FROM [tblDts] WHERE [nID] > 3 ORDER BY [nID]"));
        }

        [Fact]
        public void SubRecordsAreCopiedToTheNewRecord()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            VNSubRecMgr oSubRecs = new VNSubRecMgr();
            Assert.True(oSubRecs.Initialize(oCore.CenSessionApp, oCore.CurrentProject.MqProject.Fields.First(f => f.OriginalFieldCaption == "Notes")));

            // Notes of record 1 are copied to record 2. The new rows get higher IDs, so they
            // follow any note record 2 already had.
            Assert.True(oSubRecs.Copy(1, 2));

            Assert.Equal(new[] { "Switch restarted", "Tray 2 cleaned", "Still jams; part ordered" },
                         Rows(oCore.CurrentProject, "SELECT [tNote] FROM [tblNotes] WHERE [nParentID] = 2 ORDER BY [nID]"));
        }

        [Fact]
        public void FieldValuesRoundTripThroughTheirString()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            MqDBTools404.CMqField[] aFields = oCore.CurrentProject.MqProject.Fields.ToArray();
            VNFldValueCollection oValues = new VNFldValueCollection();
            oValues.Add(aFields.First(f => f.OriginalFieldCaption == "Title"), "a;b=c");
            oValues.Add(aFields.First(f => f.OriginalFieldCaption == "Status"), "Open");

            VNFldValueCollection oLoaded = new VNFldValueCollection();
            // The string is URL-encoded before Load, and a value containing ";" and "=" still
            // comes back intact.
            Assert.True(oLoaded.Load(HttpUtility.UrlEncode(oValues.ToStringIDs()), ';'));

            Assert.Equal("a;b=c", oLoaded.GetValue("Title", oCore.CurrentProject.MqProject));
            // GetValue accepts a field ID as well as a caption.
            Assert.Equal("Open", oLoaded.GetValue("5", oCore.CurrentProject.MqProject));
            // A field that was never added reads as an empty string.
            Assert.Equal("", oLoaded.GetValue("Priority", oCore.CurrentProject.MqProject));
        }
    }
}
