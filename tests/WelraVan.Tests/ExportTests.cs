/*
 * Tests exporting SQL query rows as CSV bytes and as XML rows. Exporter opens Helpdesk and adds
 * record 1100, whose name holds a comma, double quotes, < and &, so both formats must escape it.
 */
using System.Text;
using Xunit;

namespace WelraVan.Tests
{
    public class ExportTests
    {
        private const string SQL = "SELECT nID, tName, tStatus FROM tblDts WHERE nID IN (1, 1100) ORDER BY nID";

        private static VNExport Exporter()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            // The @p0..@p2 placeholders take the trailing arguments in order.
            oCore.CurrentProject.GetDataStore(VNProject.DataStoreType.cenDat).ExecuteScalar(
                "INSERT INTO tblDts (nID, tName, tStatus) VALUES (@p0, @p1, @p2)", 1100, "Toner <10%, \"low\" & paper", "Open");
            VNExport oExport = new VNExport();
            oExport.Init(oCore.CurrentProject.MqProject, oCore.CenSessionApp);
            return oExport;
        }

        [Fact]
        public void QueryRowsExportAsCsvAndXmlRows()
        {
            VNExport oExport = Exporter();

            // CSV has a header of column names and CRLF line ends. A value with a comma or quotes
            // is enclosed in quotes, with inner quotes doubled; < and & stay as they are.
            Assert.Equal("nID,tName,tStatus\r\n1,Printer jams,Open\r\n1100,\"Toner <10%, \"\"low\"\" & paper\",Open\r\n",
                Encoding.UTF8.GetString(oExport.Export(SQL, "csv")));
            // Each row's id attribute comes from the named column, nID, and cell text is
            // XML-escaped.
            Assert.Equal("<rows><row id=\"1\"><cell>1</cell><cell>Printer jams</cell><cell>Open</cell></row>"
                + "<row id=\"1100\"><cell>1100</cell><cell>Toner &lt;10%, &quot;low&quot; &amp; paper</cell><cell>Open</cell></row></rows>",
                oExport.ExportXML(SQL, "nID"));
        }

        [Fact]
        public void UnknownFormatOrIDFieldGivesNothing()
        {
            VNExport oExport = Exporter();

            // An unknown format gives an empty byte array, not an exception.
            Assert.Empty(oExport.Export(SQL, "pdf"));
            // An unknown ID column still gives the rows wrapper, with no row in it.
            Assert.Equal("<rows></rows>", oExport.ExportXML(SQL, "nNoSuchField"));
        }
    }
}
