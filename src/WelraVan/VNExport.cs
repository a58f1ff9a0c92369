using System;
using System.Linq;
using System.Data;
using VM.xPort;
using System.IO;
using MqUtilsNET;
using System.Runtime.InteropServices;
using MqCenX20;
using System.Security;

namespace WelraVan
{
    /// <summary>
    /// 
    ///  1.21.0.10   02-Jul-2011   New class. See <see cref="Export" />
    ///  
    /// </summary>
    [ComVisible(true)]
    public class VNExport
    {
        #region VARIABLES

        /// <summary>
        /// This stays null until Init. Both exports then fail inside their try blocks and return
        /// empty results.
        /// </summary>
        private VNProject _oCurrentProject;
        private DS2XL _oExporter = new DS2XL();

        #endregion

        #region CONSTRUCTORS

        public VNExport()
        {
        }
        #endregion

        #region PUBLIC

        /// <param name="oProject">Current census project COM pointer</param>
        /// <param name="oCenApp">Current censuys application COM pointer</param>
        [ComVisible(true)]
        public void Init(object oProject, object oCenApp)
        {
            // The casts throw if the COM objects are not of the expected types. Init has no catch,
            // so the exception reaches the caller.
            _oCurrentProject = new VNProject((CMqProject)oProject, new MqCensusSessionCore((IMqCenApp)oCenApp) );
        }

        /// <summary>
        /// Export the datatset resulting from the SQL query to an excel file
        /// </summary>
        /// <param name="strSQLQuery">The SQL query</param>
        /// <param name="strFileFormat">The file extension (.csv, .tsv, .txt, .xls, .xlsm, .xlsx)</param>
        /// <returns>The raw data of the file</returns>
        [ComVisible(true)]
        public byte[] Export(string strSQLQuery, string strFileFormat)
        {
            try
            {
                // strFileFormat must match an xpOutputFormat member name, case-sensitive, or a
                // numeric value. Otherwise Enum.Parse throws and an empty array is returned.
                xpOutputFormat oFormat = (xpOutputFormat)Enum.Parse(typeof(xpOutputFormat), strFileFormat);
                DataSet oDS = _oCurrentProject.ExecuteQuery(strSQLQuery);

                // The cast requires ExportToStream to return a MemoryStream; any other stream type
                // ends in the catch.
                MemoryStream oMemStr = (MemoryStream)_oExporter.ExportToStream(oDS, oFormat, true);
                byte[] result = new byte[oMemStr.Length];
                oMemStr.Read(result, 0, (int)oMemStr.Length);

                return result;
            }
            catch (Exception er)
            {
                MqEventLog.LogError(er);
                // Failure gives an empty array, never null, so callers check the Length.
                return new byte[0];
            }
        }


        /// <summary>
        /// Export the datatset resulting from the SQL query as XML rows and cells
        /// </summary>
        /// <param name="sSQLQuery">The SQL query</param>
        /// <param name="sIDFieldName">The field whose value is used as the row id</param>
        /// <returns>The rows as an XML string</returns>
        [ComVisible(true)]
        public string ExportXML(string sSQLQuery, string sIDFieldName)
        {            
            try
            {
                string sout = "";
                DataSet oDS = _oCurrentProject.ExecuteQuery(sSQLQuery);

                if (oDS.Tables[0] != null)
                {
                    foreach (DataRow row in oDS.Tables[0].Rows)
                    {
                        String rowID = "";
                        // The DataRow indexer returns DBNull.Value rather than null, and its
                        // ToString is "", so NULL ids become id="". An unknown sIDFieldName throws
                        // and yields "<rows></rows>".
                        if (row[sIDFieldName] != null)
                            rowID = row[sIDFieldName].ToString();

                        // SecurityElement.Escape turns <, >, &, " and ' into entities, so "a<b"
                        // becomes "a&lt;b" and values cannot break the markup.
                        sout += "<row id=\"" + SecurityElement.Escape(rowID) + "\">";

                        // Cells carry no column names, so readers must match them by position. The
                        // id column also appears as a cell.
                        foreach (DataColumn col in oDS.Tables[0].Columns)
                        {
                            String val = "";
                            if (row[col] != null)
                                val = row[col].ToString();

                            sout += "<cell>" + SecurityElement.Escape(val) + "</cell>";
                        }
                        sout += "</row>";
                    }
                }
                

                // A query with no rows gives "<rows></rows>", the same output as a failure.
                return "<rows>" + sout + "</rows>";
            }
            catch (Exception er)
            {
                MqEventLog.LogError(er);
                return "<rows></rows>";
            }
        }
        #endregion

    }
}
