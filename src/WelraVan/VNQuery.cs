/*
 * Describes one stored query by ID, caption and default layout and sort, and loads its condition
 * expressions on demand from the definition data store. m_dbDef must be set by the caller before
 * Expressions is first read; MqQueryEngine sets it to the def store. GetShowInSummaryListEntry
 * builds a key from the user name and session ID.
 */
using System.Runtime.InteropServices;
using System.Data;

namespace WelraVan
{
    [Guid("29B0E847-DDC5-4990-AD74-55B20C3AB1B1")]
    public class VNQuery : IVNQuery
    {
        private int m_iLayoutID, m_iSortID, m_iID;
        private string m_sCaption = "";
        private MqCenInt.IMqCondExpressionCol m_CondExpressions;
        internal VNDBUtils.VNDataStore m_dbDef;

        private const string FLD_ID = "nID";
        private const string FLD_ROW = "nRow";

        internal const string TABLE_SYSTEM_QUERIES = "tblSystemQueries";

        public int ID
        {
            get { return m_iID; }
            set { m_iID = value; }
        }

        public string Caption
        {
            get { return m_sCaption; }
            set { m_sCaption = value; }
        }

        public int DefaultLayoutID
        {

            get { return m_iLayoutID; }
            set { m_iLayoutID = value; }
        }

        public int DefaultSortID
        {

            get { return m_iSortID; }
            set { m_iSortID = value; }
        }

        /// <summary>
        /// Loads on first read. If loading fails the field stays null, so null is returned and the
        /// next read tries again.
        /// </summary>
        public object Expressions
        {
            get
            {
                if (m_CondExpressions == null)
                {
                    LoadStructure();
                }

                return m_CondExpressions;
            }
        }


        private void LoadStructure()
        {
            try
            {
                // The integer ID goes straight into the SQL text, and rows come back ordered by
                // nRow.
                string strSQL = "SELECT * FROM [" + TABLE_SYSTEM_QUERIES + "] WHERE [" + FLD_ID + "]=" + m_iID + " ORDER BY [" + FLD_ROW + "]";
                MqUtilsNET.MqEventLog.LogInformation("Loading query structure:" + strSQL, MqUtilsNET.MqEventLog.EventLogLevel.Basic);
                ConditionExpressionCollection col = new ConditionExpressionCollection();
                System.Data.DataSet expressionsDataSet = m_dbDef.ExecuteQuery(strSQL);
                m_CondExpressions = col.Load(expressionsDataSet);

                MqUtilsNET.MqEventLog.LogInformation("Loaded expressions for query: " + m_iID, MqUtilsNET.MqEventLog.EventLogLevel.Basic);
            }
            catch (System.Exception e)
            {
                // Errors are logged and swallowed, so callers see no exception, only a null
                // Expressions.
                MqUtilsNET.MqEventLog.LogError(e);
            }
        }

        #region Select For query
        /// <summary>
        /// Get's unique entry into the tblDts tShowInSummary field based on user name and session ID.
        /// </summary>
        /// <param name="oSessionContext"></param>
        /// <returns></returns>
        internal static string GetShowInSummaryListEntry(SessionContext oSessionContext)
        {
            // Example: UserName "admin" and SessionID 7 give "admin_7".
            return oSessionContext.UserName + "_" + oSessionContext.SessionID;
        }
        #endregion
    }

}
