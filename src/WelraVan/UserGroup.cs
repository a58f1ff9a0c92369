/*
 * Looks up the members of one user group, named at construction, in the users data store.
 */
namespace WelraVan
{
	/// <summary>
	/// Summary description for Group.
	/// </summary>
	internal class UserGroup
	{
        #region consts
        // APIFrontEnd tables
        const string TBL_GROUP                  = "tblGroup";
        private readonly string FLD_ID          = "nID";
        private readonly string FLD_NAME        = "tName";

        const string TBL_GROUP_MEMBERSHIP       = "tblGroupMembership";
        const string FLD_GM_USER_ID             = "nUserID";
        const string FLD_GM_GROUP_ID            = "nGroupID";

        const string USERS_LISTS_DELIMITER      = ";";
        #endregion

        private MqCensusSessionCore m_oCenSess;
        private string m_sGroupName;

        public UserGroup(MqCensusSessionCore oCenSess, string sGroupName)
        {
            m_oCenSess = oCenSess;
            m_sGroupName = sGroupName;
        }

        /// <summary>
        /// Joins tblGroupMembership to tblGroup on the group ID and keeps rows whose group name
        /// equals m_sGroupName, wrapped in single quotes by SurroundSingleQuote. The matching
        /// nUserID values are fetched through ExecuteScalarList with ';' as the list delimiter,
        /// after the group name is logged.
        /// </summary>
        public string GetGroupMembers()
        {
            MqUtilsNET.MqEventLog.LogInformation("GetGroupMembers, Group:" + m_sGroupName, MqUtilsNET.MqEventLog.EventLogLevel.Basic);
            string strSQL = "SELECT [" + TBL_GROUP_MEMBERSHIP + "].[" + FLD_GM_USER_ID + "] FROM [" + TBL_GROUP_MEMBERSHIP + "] INNER JOIN [" + TBL_GROUP + "] ON [" +
            TBL_GROUP_MEMBERSHIP + "].[" + FLD_GM_GROUP_ID + "]=[" + TBL_GROUP + "].[" + FLD_ID + "] WHERE [" + TBL_GROUP + "].[" + FLD_NAME + "]=" +
                        MqUtilsNET.VNString.SurroundSingleQuote(m_sGroupName);
            return m_oCenSess.DataStore(VNProject.DataStoreType.cenUsers).ExecuteScalarList(strSQL, USERS_LISTS_DELIMITER, "");
        }
    }

}
