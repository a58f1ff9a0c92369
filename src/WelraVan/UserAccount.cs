/*
 * Wraps one user record from the users project, loaded once by ID in the constructor, and offers a
 * static lookup from logon name to user ID through the users data store.
 */
using System;
using VNDBUtils;
using MqCenX20;

namespace WelraVan
{
    public class UserAccount
    {
        public const string TBL_USER = "tblUser";
        public static readonly string FLD_ID = "nID";
        public const string FLD_USERNAME = "tUserName";
        public const string FLD_SUPERVISOR = "Supervisor";
        public const string FLD_GID_JOB_TITLE = "Job Title";
        public const string FLD_PARENT_EMAIL = "Parent_Email";
        public const string FLD_PARENT_NAME = "Parent_Name";

        public const string FLD_HOMEROOM_TEACHER = "Homeroom_Teacher";
        private MqCensusSessionCore m_CenSession;
        private DtsRecord m_DtsRec;
        private int m_iUserID;

        public UserAccount(MqCensusSessionCore CenSession, int iUserID)
        {
            m_CenSession = CenSession;
            m_iUserID = iUserID;
            
            // The record is fetched only here; later GetFieldValue calls read from this same
            // object.
            m_DtsRec = m_CenSession.Projects.GetUsersProject().Records.GetRecord(iUserID);
        }

        public int GetID
        {
            get   {
            return m_iUserID; }
        }

        public object GetFieldValue(string sGID)
        {
            return m_DtsRec.GetFieldValue(sGID);
        }

        public static int GetUserID(string sLogonName, MqCensusSessionCore CenSession)
        {
            string sSql = "SELECT [nID] FROM [tblUser] WHERE [tUserName] = '{0}'";
            // Single quotes are doubled so that a name like a'b stays inside the SQL literal, and
            // a null name formats as an empty string.
            sSql = String.Format(sSql, sLogonName == null ? null : sLogonName.Replace("'", "''"));
             return  MqCenUtilsNET.MqCenUtils.IfNullL(CenSession.GetUsersDataStore().ExecuteScalar(sSql));
        }

       
    }
}
