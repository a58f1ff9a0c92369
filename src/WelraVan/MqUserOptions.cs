using ADODB;
using System;

namespace WelraVan
{
    /// <summary>
    /// Represents a Census user's option settings.
    /// </summary>
    public class MqUserOptions
    {
        MqCensusSessionCore _mqCensusSessionCore;
        
        public MqUserOptions(MqCensusSessionCore mqCensusSessionCore)
        {
            _mqCensusSessionCore = mqCensusSessionCore;
        }

        #region public methods

        /// <summary>
        /// Saves the user's setting value in the user data store.
        /// </summary>
        /// <param name="SettingID"></param>
        /// <param name="Value"></param>
        public void SaveSettingValue(int SettingID, long UserID, string Value)
        {
            // Keeps one row per user and setting. The first matching row is updated, or a new row
            // is added when none matches.
            string sql = "SELECT * FROM [tblOptions] WHERE [nUserID] = {0} AND [nSetting] = {1}";
            sql = string.Format(sql, UserID, SettingID);

            Connection oConnection = new Connection();

            oConnection.ConnectionString = _mqCensusSessionCore.GetUsersAndContactsConnectionString();

            Recordset oRecordset = new Recordset();
            // An optimistic lock with a static cursor lets the same recordset be edited or
            // appended and then saved through Update.
            oRecordset.LockType = LockTypeEnum.adLockOptimistic;
            oRecordset.CursorType = CursorTypeEnum.adOpenStatic;
            oConnection.Open(); //default connection settings.
            try
            {
                oRecordset.Open(sql, oConnection);

                //if the record is already there ...
                if (!oRecordset.EOF)
                {
                    oRecordset.Fields["tValue"].Value = Value;
                }
                else //if the record doesn't already exist add it
                {
                    oRecordset.AddNew(Type.Missing, Type.Missing);
                    oRecordset.Fields["tValue"].Value = Value;
                    oRecordset.Fields["nSetting"].Value = SettingID;
                    oRecordset.Fields["nUserID"].Value = UserID;

                    //get the next user option id            
                    MqDBTools404.CMQADOUtilities sqlUtils = new MqDBTools404.CMQADOUtilities();
                    // The new nID is the highest nID in tblOptions plus one, read on the same
                    // connection; for example, a maximum of 41 gives 42.
                    oRecordset.Fields["nID"].Value = sqlUtils.GetMaxID(ref oConnection, "tblOptions", "nID", null) + 1;
                }

                oRecordset.Update(Type.Missing, Type.Missing);
                oRecordset.Close();
            }
            finally
            {
                // The connection is closed even when the open or the update throws.
                oConnection.Close();
            }
        }

        /// <summary>
        /// Gets the specified user setting value for the specified user.
        /// </summary>
        /// <param name="SettingID"></param>
        /// <returns></returns>
        public string GetSettingValue(int SettingID, long UserID)
        {
            // Reads through GetUsersDataStore, while saving goes through the users-and-contacts
            // connection string. A missing row gives "".
            string sql = "SELECT [tValue] FROM [tblOptions] WHERE [nUserID] = {0} AND [nSetting] = {1}";
            sql = string.Format(sql, UserID, SettingID);

            object objValue = _mqCensusSessionCore.GetUsersDataStore().ExecuteScalar(sql);

            // Only null is mapped here. DBNull.Value already turns into "" through ToString.
            if (objValue == null)
            {
                objValue = "";
            }

            return objValue.ToString();

        }

        #endregion
    }
}
