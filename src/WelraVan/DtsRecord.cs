/*
 * Reads one field value of one record whose key is an nID. GetFieldValue looks the field up by GID
 * in the project's field list. It builds a SELECT on the field's table with the WHERE clause from
 * GetWhere and runs it as a scalar on the data store named by the field's TableDS. The raw value
 * is logged and returned. The constants hold the table and column names of the record table.
 */
using System;
using VNDBUtils;
using MqDBTools404;
using MqCenUtilsNET;
using MqUtilsNET;

namespace WelraVan
{
    public class DtsRecord
    {
        #region "members"

        public const string TBL_DTS = "tblDts";

        public const string FLD_ID = "nID";

        public const string FLD_NAME = "tName";

        public const string FLD_GUID_LOCATION = "Location";

        public const string FLD_GUID_DEPARTMENT = "Department";

        public const string FLD_GUID_ORGANIZATION = "Organization";

        public const string FLD_SHOW_IN_SUMMARY = "tShowInSummary";

        public const string FLD_ORIGINATOR = "nOriginator";
        #endregion

        #region "constructors"

        public DtsRecord(MqCensusSessionCore oCenSession, VNProject oProject, int iRecordID)
        {
            m_CenSession = oCenSession;
            m_oProject = oProject;
            m_iRecordID = iRecordID;
        }

        #endregion

        #region "public methods"

        public object GetFieldValue(string sGID)
        {
            object oRetVal = null;
            try
            {
                VNDBUtils.Field oFld = m_oProject.Fields.GetField(sGID);
                string sSQL;
                // An unknown GID skips the query, so oRetVal stays null and null is returned after
                // the log entry.
                if (oFld != null)
                {
                    sSQL = "SELECT [" + oFld.Name + "] " +
                           "FROM [" + oFld.Table + "] " +
                           "WHERE " + GetWhere(oFld);
                    oRetVal = m_oProject.DataStore(oFld.TableDS).ExecuteScalar(sSQL);
                }
                string sRetVal = "";
                if (oRetVal != null)
                {
                    sRetVal = oRetVal.ToString();
                }
                MqEventLog.LogInformation("DtsRecord.GetFieldValue: DtsRec:" + m_iRecordID + ", Field:" + sGID + ", Ret Value:" + sRetVal);              
                return oRetVal;
            }
            catch (Exception eX)
            {
                MqEventLog.LogError(eX);
                // Errors also return null, so a caller cannot tell a failed read from a missing
                // field or an empty value.
                return null;
            }
        }

        #endregion

        #region "private methods"

        /// <summary>
        /// returns a WHERE clause for a single record query
        /// </summary>
        /// <param name="oFld"></param>
        /// <returns></returns>
        private string GetWhere(VNDBUtils.Field oFld)
        {
            // Example: table tblDts and record 5 with a listed relationship type give "
            // [tblDts].[nID] = 5".
            string sRetVal = " [" + oFld.Table + "].[";

            // Only the three listed relationship types put a column name between the brackets; any
            // other type adds nothing before "] = ".
            switch (oFld.RelationShipType)
            {
                case VNDBUtils.TableRelationshipType.RelationshipExisting:
                case VNDBUtils.TableRelationshipType.RelationshipNew:
                case VNDBUtils.TableRelationshipType.RelationshipNone:
                    sRetVal += DtsRecord.FLD_ID;
                    break;
            }
            sRetVal += "] = " + m_iRecordID;

            return sRetVal;
        }


        #endregion

        #region "private members"

        private MqCensusSessionCore m_CenSession;
        private VNProject m_oProject;
        private int m_iRecordID;
        #endregion
    }
}
