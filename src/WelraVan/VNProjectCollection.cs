/*
 * Finds a project by ID among the session application's projects, initializes it, opens it on the
 * licenses data-store connection and wraps it with the session as a VNProject. GetUsersProject is
 * the same lookup with the Users template ID.
 */
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;
using ADODB;

namespace WelraVan
{
    public class VNProjectCollection
    {
        private MqCensusSessionCore m_oCenSess;
        /// <summary>
        /// Kept as a field because GetConnection takes this request by ref, which needs a variable.
        /// </summary>
        private cenDSConnectionReturnEnum DSOpenConnection = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;

        /// <summary>
        /// Users maps to project ID 8, which GetUsersProject passes to Get.
        /// </summary>
        public enum ProjTemplate
        {	Users = 8
        }

        public VNProjectCollection(MqCensusSessionCore oCenSess)
        {
            m_oCenSess = oCenSess;
        }

        public VNProject GetUsersProject()
        {
            return Get((int)ProjTemplate.Users);
        }

        public VNProject Get(int iProjectID)
        {
            VNProject oVNProject = null;
            bool bClosing = true;
            object[] oProjects = m_oCenSess.CenSessionApp.Projects.ItemsArray();
            // The connection is fetched before the search, even if no project matches.
            Connection oConn = ((CMqDataStore)m_oCenSess.GetLicensesDataStore().MQDataStore).GetConnection(ref DSOpenConnection);

            foreach(CMqProject p in oProjects)
            {
                if (p.ProjectID == iProjectID)
                {
                	_IMqCenApp oCenApp = m_oCenSess.CenSessionApp;
                    // The project is initialized with the application before it is opened on the
                    // connection; the loop stops at the first ID match.
                    p.InitializeProject(ref oCenApp);
                    bool bUseTransactions = false;
                    p.OpenProject(ref oConn, ref bClosing, ref bUseTransactions);

                    oVNProject = new VNProject(p, m_oCenSess);
                    break;
                }
            }

            // An unknown ID is logged as a warning and gives null, so callers must check the
            // result.
            if (oVNProject == null)
            {
                MqEventLog.LogWarning("No project found for id:" + iProjectID);
            }

            return oVNProject;
        }
    }
}
