/*
 * Loads the sub-records of one base record. It reads nID from the rows of the sub-record field's
 * table whose nParentID is the base record's ID, ordered by nID, and wraps each ID in a VNSubRec.
 */
using System.Collections.Generic;
using System.Data;

namespace WelraVan
{
    public partial class VNSubRecMgr
    {
        private const string FLD_ID = "nID";
        private const string FLD_PARENT_ID = "nParentID";

        /// <summary>
        /// The sub-records of the base record, in the order of their IDs.
        /// </summary>
        private List<VNSubRec> Load(int iBaseRecordID)
        {
            // Each call builds a new session core and project wrapper from m_oCenApp's current
            // project.
            VNProject oProject = new VNProject(m_oCenApp.CurrentProject, new MqCensusSessionCore(m_oCenApp));
            string sSQL = "SELECT [" + FLD_ID + "] FROM [" + m_oSubRecField.TableName + "] WHERE [" + FLD_PARENT_ID + "] = @p0 ORDER BY [" + FLD_ID + "]";
            List<VNSubRec> oRecs = new List<VNSubRec>();
            foreach (DataRow oRow in oProject.DataStore(m_oSubRecField.TableDS).ExecuteQuery(sSQL, iBaseRecordID).Tables[0].Rows)
            {
                oRecs.Add(new VNSubRec(m_oCenApp, m_oSubRecField, iBaseRecordID, MqCenUtilsNET.MqCenUtils.IfNullL(oRow[FLD_ID])));
            }
            return oRecs;
        }
    }
}
