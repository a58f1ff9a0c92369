/*
 * Looks up web view data in the Census web database and builds a view's relative URL. Each lookup
 * opens its own OleDb connection from the session's web connection string, runs one scalar query
 * by nViewID and closes the connection in finally. GetViewURL combines the view name with the name
 * of the project that holds the view. It finds that project from the view's nProjectID and the
 * session's GetProjectName.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Configuration;

namespace WelraVan
{
    public class MqViewsManager
    {
        MqCensusSessionCore _mqCensusSessionCore;

        public MqViewsManager(MqCensusSessionCore mqCensusSessionCore)
        {
            _mqCensusSessionCore = mqCensusSessionCore;
        }

        public string GetViewName(int ViewID)
        {
            MqUtilsNET.MqEventLog.LogInformation("Get view name for ViewID " + ViewID);

            string connectionString = _mqCensusSessionCore.GetCensusWebConnectionString();

            string sql = string.Format("SELECT tViewName FROM tblWebViews WHERE nViewID = {0}", ViewID);
            OleDbConnection conn = new OleDbConnection(connectionString);
            object scalar;
            try
            {
                MqUtilsNET.MqEventLog.LogInformation("DB connection open");
                conn.Open();
                OleDbCommand command = new OleDbCommand(sql, conn);
                scalar = command.ExecuteScalar();
            }
            finally
            {
                MqUtilsNET.MqEventLog.LogInformation("DB connection closed");
                conn.Close();
                conn.Dispose();
            }
            // When no row matches, scalar is null and ToString throws NullReferenceException.
            return scalar.ToString();
        }

        

        public string GetViewURL(int ViewID)
        {
            // Spaces become underscores before URL-encoding, so the name contains no encoded
            // spaces.
            string viewName = GetViewName(ViewID).Replace(" ", "_");
            viewName = HttpUtility.UrlEncode(viewName);

            string projName = GetProjectNameContainingView(ViewID).Replace(" ", "_");
            projName = HttpUtility.UrlEncode(projName);

            // Example: project "Sales Data" and view "Open Items" give
            // "Sales_Data_Open_Items/HTML/censusmain.asp?View=Sales_Data%2FOpen_Items&State=2".
            return string.Format("{0}_{1}/HTML/censusmain.asp?View={0}%2F{1}&State=2", projName, viewName);
        }

        public int GetProjectIDContainingView(int ViewID)
        {
            MqUtilsNET.MqEventLog.LogInformation("Get project name for ViewID " + ViewID);

            string connectionString = _mqCensusSessionCore.GetCensusWebConnectionString();

            string sql = string.Format("SELECT nProjectID FROM tblWebViews WHERE nViewID = {0}", ViewID);
            OleDbConnection conn = new OleDbConnection(connectionString);
            object scalar;
            try
            {
                MqUtilsNET.MqEventLog.LogInformation("DB connection open");
                conn.Open();
                OleDbCommand command = new OleDbCommand(sql, conn);
                scalar = command.ExecuteScalar();
            }
            finally
            {
                MqUtilsNET.MqEventLog.LogInformation("DB connection closed");
                conn.Close();
                conn.Dispose();
            }
            // The unboxing cast works only when the column comes back as an Int32; a null or
            // another numeric type throws.
            return (int) scalar;
        }

        public string GetProjectNameContainingView(int ViewID)
        {
            int iProjectID = GetProjectIDContainingView(ViewID);
            return _mqCensusSessionCore.GetProjectName(iProjectID);
        }


    }
}
