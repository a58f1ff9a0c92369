/*
 * Static helpers that follow a contact link in two steps. They read one field of a record through
 * DtsRecord to get a contact's user ID, then read a named field of that UserAccount. The four
 * methods differ only in the account field they read and in whether they return an int or a
 * string.
 */
namespace WelraVan
{
    public class DtsRecordMacros
    {
        public static int SupervisorOf(MqCensusSessionCore oCenSess, VNProject oProject, int iRecordID, string sFieldName)
        {
            
            DtsRecord oDts = new DtsRecord(oCenSess, oProject, iRecordID);
            // sFieldName goes to DtsRecord.GetFieldValue, which looks it up as a field GID, not as
            // a column name.
            int iContactID = MqCenUtilsNET.MqCenUtils.IfNullL(oDts.GetFieldValue(sFieldName));
            UserAccount oContact = new UserAccount(oCenSess, iContactID);
            return MqCenUtilsNET.MqCenUtils.IfNullL(oContact.GetFieldValue("Supervisor"));
        }

        public static int TeacherOf(MqCensusSessionCore oCenSess, VNProject oProject, int iRecordID, string sFieldName)
        {

            DtsRecord oDts = new DtsRecord(oCenSess, oProject, iRecordID);
            int iContactID = MqCenUtilsNET.MqCenUtils.IfNullL(oDts.GetFieldValue(sFieldName));
            UserAccount oContact = new UserAccount(oCenSess, iContactID);
            return MqCenUtilsNET.MqCenUtils.IfNullL(oContact.GetFieldValue("Homeroom_Teacher"));
        }

        public static string ParentEmailOf(MqCensusSessionCore oCenSess, VNProject oProject, int iRecordID, string sFieldName)
        {

            DtsRecord oDts = new DtsRecord(oCenSess, oProject, iRecordID);
            int iContactID = MqCenUtilsNET.MqCenUtils.IfNullL(oDts.GetFieldValue(sFieldName));
            UserAccount oContact = new UserAccount(oCenSess, iContactID);
            // The string helpers use IfNull, where the ID helpers use IfNullL.
            return MqCenUtilsNET.MqCenUtils.IfNull(oContact.GetFieldValue("Parent_Email"));
        }

        public static string ParentNameOf(MqCensusSessionCore oCenSess, VNProject oProject, int iRecordID, string sFieldName)
        {

            DtsRecord oDts = new DtsRecord(oCenSess, oProject, iRecordID);
            int iContactID = MqCenUtilsNET.MqCenUtils.IfNullL(oDts.GetFieldValue(sFieldName));
            UserAccount oContact = new UserAccount(oCenSess, iContactID);
            return MqCenUtilsNET.MqCenUtils.IfNull(oContact.GetFieldValue("Parent_Name"));
        }
    }
}
