/*
 * Tests stored queries and view base conditions on the Helpdesk project. MqQueryEngine turns a
 * stored query into flat rows, per-value counts or a total. The second IDs helper sends a
 * condition collection through the SQL engine's GetWhere and then Records.GetIDs.
 * AddQueriesAndRows adds queries 10 and 11 and changes the data, so assertions made before and
 * after it differ.
 */
using System.Data;
using System.Linq;
using MqCenInt;
using MqSQL10;
using Xunit;

namespace WelraVan.Tests
{
    public class QueryTests
    {
        /// <summary>
        /// Reads the ID column of the first table.
        /// </summary>
        private static int[] IDs(DataSet oDS)
        {
            return oDS.Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["ID"]).ToArray();
        }

        /// <summary>
        /// The IDs of the project's records that the WHERE the SQL engine makes of the conditions selects.
        /// </summary>
        private static int[] IDs(VNProject oProject, IMqCondExpressionCol oConditions)
        {
            // Initialize and GetDataProvider are looked up by name through reflection and invoked
            // with the project's stores, fields, data provider and macros.
            CMqSQLEngine oEngine = new CMqSQLEngine();
            typeof(CMqSQLEngine).GetMethod("Initialize").Invoke(oEngine, new[] { oProject.DataStores, oProject.MqProject.Fields,
                typeof(VNProject).GetMethod("GetDataProvider").Invoke(oProject, null), oProject.MqProject.Macros });
            object oExpressions = oConditions;
            int iOptions = 0;
            ADODB.Recordset oHistory = null;
            // GetWhere takes its arguments by ref, hence the locals. The IDs are sorted so
            // comparisons do not depend on row order.
            return oProject.Records.GetIDs(oEngine.GetWhere(ref oExpressions, ref iOptions, ref oHistory)).OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Query 10: Note Author = 'mjones' AND Status = 'Open'; query 11: Priority = 2 OR Status = 'Waiting'.
        /// Record 2 is waiting, and a new record 4 of priority 2 is hidden from the summary list.
        /// </summary>
        private static void AddQueriesAndRows(VNProject oProject)
        {
            // String values are stored with their own quotes ('''mjones''' stores 'mjones'), and
            // the last condition of each query has an empty joiner.
            oProject.GetDataStore(VNProject.DataStoreType.cenDef).ExecuteQuery("INSERT INTO [tblSystemQueries] VALUES " +
                "(10, 1, 'Noted by mjones', 5, 1, 'tAuthor', '=', '''mjones''', 'AND', 0, 0, 0, 0, 31, 0), " +
                "(10, 2, 'Noted by mjones', 5, 1, 'tStatus', '=', '''Open''', '', 0, 0, 0, 0, 5, 0), " +
                "(11, 1, 'Medium or waiting', 5, 1, 'nPriority', '=', '2', 'OR', 0, 0, 0, 0, 1000, 0), " +
                "(11, 2, 'Medium or waiting', 5, 1, 'tStatus', '=', '''Waiting''', '', 0, 0, 0, 0, 5, 0)");
            // Both statements go in one call: record 2 becomes Waiting, and record 4 is inserted
            // with tShowInSummary '0'.
            oProject.ExecuteQuery("UPDATE [tblDts] SET [tStatus] = 'Waiting' WHERE [nID] = 2; INSERT INTO [tblDts] " +
                "([nID], [tName], [tStatus], [tShowInSummary], [Location], [nPriority]) VALUES (4, 'Hidden', 'Open', '0', 'North', 2)");
        }

        [Fact]
        public void StoredQueriesGiveRowsCountsAndTotals()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            MqQueryEngine oEngine = new MqQueryEngine(oCore, oCore.CurrentProject);

            Assert.Equal(new[] { 1 }, IDs(oEngine.GetQueryDataSet(2, new[] { 1, 2 }, QueryStyle.FlatData)));

            DataTable oCounts = oEngine.GetQueryDataSet(9, new[] { 5 }, QueryStyle.FieldCount).Tables[0];
            // Rows are sorted before comparing, so the test expects no particular group order.
            Assert.Equal(new[] { "Closed:1", "Open:1" }, oCounts.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]).OrderBy(s => s).ToArray());
            // The total comes back as a long.
            Assert.Equal(2L, oEngine.GetQueryDataSet(9, new[] { 5 }, QueryStyle.Total).Tables[0].Rows[0][0]);

            AddQueriesAndRows(oCore.CurrentProject);
            // Distinct is applied to the IDs, so the same ID may come back more than once.
            Assert.Equal(new[] { 1 }, IDs(oEngine.GetQueryDataSet(10, new[] { 1, 2 }, QueryStyle.FlatData)).Distinct());
            // Record 4 has priority 2 but is left out, as it is hidden from the summary list.
            Assert.Equal(new[] { 2 }, IDs(oEngine.GetQueryDataSet(11, new[] { 1, 2 }, QueryStyle.FlatData)));
            Assert.Equal(1L, oEngine.GetQueryDataSet(11, new[] { 5 }, QueryStyle.Total).Tables[0].Rows[0][0]);
        }

        [Fact]
        public void QueryListHoldsEachStoredQueryWithItsConditions()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            VNQueryCollection oQueries = new VNQueryCollection();

            Assert.True(oQueries.Load((MqDBTools404.CMqDataStore)oCore.CurrentProject.GetDataStore(VNProject.DataStoreType.cenDef).MQDataStore));
            Assert.True(oQueries.Exists(1));
            Assert.False(oQueries.Exists(9));
            // Item returns null for an ID that was not loaded.
            Assert.Null(oQueries.Item(9));
            VNQuery oQuery = oQueries.Item(2);
            Assert.Equal("Open issues of mjones or jsmith", oQuery.Caption);
            Assert.Equal(2, oQuery.DefaultSortID);
            Assert.Equal(3, ((IMqCondExpressionCol)oQuery.Expressions).Count);
        }

        [Fact]
        public void ViewBaseQueryAddsSummaryAndAccessibleContextConditions()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk("jsmith");
            VNProject oProject = oCore.CurrentProject;
            // Record 3 gets the summary value 'jsmith_7', which combines the signed-in user and
            // the 7 passed to GetConditions below.
            oProject.ExecuteQuery("UPDATE [tblDts] SET [tShowInSummary] = 'jsmith_7' WHERE [nID] = 3");
            WebViewBaseQuery oBaseQuery = new WebViewBaseQuery();

            Assert.Equal(new[] { 1, 3 }, IDs(oProject, oBaseQuery.GetConditions(1, oCore.CenSessionApp, 7, (int)WebViewBaseQuery.Mode.DoNotUseAccessibleContext)));
            // With the accessible context, query 1's {1, 3} is cut down to those also in the
            // context's {1, 2}, which leaves {1}.
            Assert.Equal(new[] { 1 }, IDs(oProject, oBaseQuery.GetConditions(1, oCore.CenSessionApp, 7, (int)WebViewBaseQuery.Mode.UseAccessibleContext)));
            Assert.Equal(new[] { 1, 2 }, IDs(oProject, oBaseQuery.GetConditions_AccessibleContext(oCore.CenSessionApp)));

            AddQueriesAndRows(oProject);
            Assert.Equal(new[] { 2, 3 }, IDs(oProject, oBaseQuery.GetConditions(11, oCore.CenSessionApp, 7, (int)WebViewBaseQuery.Mode.DoNotUseAccessibleContext)));
            // In the same way, {2, 3} and {1, 2} leave {2}.
            Assert.Equal(new[] { 2 }, IDs(oProject, oBaseQuery.GetConditions(11, oCore.CenSessionApp, 7, (int)WebViewBaseQuery.Mode.UseAccessibleContext)));
        }

        [Fact]
        public void ProjectWithoutContextFieldsHasNoAccessibleContextConditions()
        {
            MqCensusSessionCore oCore = Census.Open();
            oCore.OpenProject("Users");

            Assert.Equal(0, new WebViewBaseQuery().GetConditions_AccessibleContext(oCore.CenSessionApp).Count);
        }
    }
}
