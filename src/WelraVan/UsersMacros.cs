/*
 * Static helpers that read user data through a census session: the member list of a named group,
 * the current user's supervisor, and the ID of the first account with a given job title. Each call
 * builds a fresh group, account or account-collection object from the session and reads one value
 * from it.
 */
using MqDBTools404;
using MqCenX20;
namespace WelraVan
{
    class UsersMacros
    {
        public static string GetGroupMembers(MqCensusSessionCore oCenSess, string sGroupName)
        {
            UserGroup oUserGroup = new UserGroup(oCenSess, sGroupName);
            return oUserGroup.GetGroupMembers();
        }

        public static int CurrentUserSupervisor(MqCensusSessionCore oCenSess)
        {
            int iUserID = oCenSess.GetUserID();
            UserAccount oUserAccnt = new UserAccount(oCenSess, iUserID);
            // The Supervisor field value is passed through IfNullL before it is returned as an
            // int.
            return MqCenUtilsNET.MqCenUtils.IfNullL(oUserAccnt.GetFieldValue("Supervisor"));
        }

        public static int FirstWithJobTitle(MqCensusSessionCore oCenSess, string sJobTitleName)
        {
            int iUserID = 0;
            UserAccountCollection oUserAcctCollection = new UserAccountCollection(oCenSess);
            UserAccount oUserAccount = oUserAcctCollection.FirstWithJobTitle(sJobTitleName);
            // When no account has the job title, the result stays 0, so callers must read 0 as not
            // found.
            if (oUserAccount != null)
                iUserID = oUserAccount.GetID;
            return iUserID;
        }
    }
}
