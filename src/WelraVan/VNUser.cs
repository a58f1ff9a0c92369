using System;
using System.Linq;
using VNDBUtils;
using System.Data;
using MqCenX20;
using MqUtilsNET;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using MqCenUtilsNET;

namespace WelraVan {
    /// 5.10.0.0  06-Feb-2010   Bug in <see cref="GenerateToken" /> if user account exists in multiple projects
    ///                         one generated token per project - so if user had two accounts, he would receive N = 2
    ///                         diffrent tokens and could only use token for the accoutnn accordingly.
    ///                         For compat reasons this has not been fixed in the <see cref="GenerateToken" /> method, see new one <see cref="VNPwdResetTokenMgr.Generate" />
    /// 01.12.0.11  09-Mar-2011  Open session as VNQuickExport app = double-session patch for AutoSaveMethod=2
    ///                          <see cref="MqCensusSessionCore.ConnectSession" />
    [ComVisible(true)]
    [ProgId("WelraVan.VNUser")]
    public class VNUser {
        private const string USERS_PROJECT = "Users&Contacts";
        public static readonly string TBL_USER = "tblUser";
        public static readonly string FLD_USER_NAME = "tUserName";
        public static readonly string FLD_ACCESSIBLE_TO = "Accessible_To";

        #region PRIVATE
        /// <summary>
        /// Doubles single quotes so a value can be used inside a SQL string literal
        /// </summary>
        private static string EscapeSql(string sValue)
        {
            // Null becomes "", so a null name or email compares against an empty string rather
            // than throwing. "O'Neil" becomes "O''Neil".
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Get user ID from the valueDBUsers project database
        /// </summary>
        private static int GetUserID(string sUserName, string sEmailAddress, VNDataStore dsUsers)
        {
            try
            {
                int iUserID = 0;
                string sSafeEmail = EscapeSql(sEmailAddress);
                string sSafeUserName = EscapeSql(sUserName);

                // here the user name is not exact, as this is the vDB user name, not user name.
                string strQuery = "SELECT [nID] FROM [tblUser] WHERE ([tEmailName]='" + sSafeEmail + "' OR [E_mail_2]='" + sSafeEmail + "' OR [E_mail_3]='"
                    + sSafeEmail + "' OR [E_mail_4]='" + sSafeEmail + "' OR [E_mail_5]='" + sSafeEmail + "') AND [tUserName]='" + sSafeUserName + "'";
                
                DataSet oDSTmpUsr = dsUsers.ExecuteQuery(strQuery);
                using (DataTable oDTTmpUsr = oDSTmpUsr.Tables[0])
                {
                    // Only the first row is used when several users match. No row or an error
                    // gives 0.
                    if (oDTTmpUsr.Rows.Count > 0)
                        iUserID = MqCenUtils.IfNullL(oDTTmpUsr.Rows[0][0]);
                }

                return iUserID;
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return 0;
            }
        }

        /// <summary>
        /// Gets token for authentication
        /// </summary>
        private static string GetPwdResetToken(int iUserID, IMqCenApp oCenApp)
        {
            try {
                // Generate already catches its own errors and returns "" for an unknown user, so
                // "" is the only failure value here.
                return VNPwdResetTokenMgr.Generate(iUserID, oCenApp);
            } catch (Exception oEx) {
                MqEventLog.LogError(oEx);
                return "";
            }
        }

        /// <summary>
        /// 
        /// On Save User project data store the reset token 
        /// to be able to validate it before displaying the reset page.
        /// </summary>
        private static Boolean SetPwdResetToken(int iUserID, String sToken, VNDataStore dsUsers)
        {
            try {
                // This returns true even when no row has this nID, because the affected count is
                // not checked.
                string strQuery = "UPDATE [tblUser] SET [Password_Reset_Token]='" + EscapeSql(sToken) + "' WHERE [nID]=" + iUserID;
                dsUsers.ExecuteQuery(strQuery);
                return true;
            } catch (Exception oEx) {
                MqEventLog.LogError(oEx);
                return false;
            }
        }

        /// <summary>
        /// Gets token from User project data store to be able to validate it before displaying the reset page.
        /// </summary>
        /// <returns>OUT: Reset token</returns>
        private static String GetPwdResetTokenFromUser(int iUserID, VNDataStore dsUsers) {
            try {
                string sRtn = "";
                string strQuery = "SELECT [Password_Reset_Token] FROM [tblUser] WHERE [nID]=" + iUserID;

                DataSet oDS = dsUsers.ExecuteQuery(strQuery);
                using (DataTable oDT = oDS.Tables[0]) {
                    // A NULL column arrives as DBNull, which passes the null test but converts to
                    // "", so the result is still "".
                    if (oDT.Rows.Count > 0 && oDT.Rows[0][0] != null)
                        sRtn = oDT.Rows[0][0].ToString();
                }
                return sRtn;
            } catch (Exception oEx) {
                MqEventLog.LogError(oEx);
                return "";
            }
        }
        #endregion

        #region PRIVATE - CENSUS SESSIONS

        /// <summary>
        /// Opens a private Census session (unregistered one)
        /// </summary>
        /// <returns>IMqCenApp pointer or null</returns>
        private IMqCenApp OpenPrivateSession()
        {
            try
            {
                string szSessionID = string.Empty;
                string szUser = string.Empty;
                string szPassword = string.Empty;

                GetCensusSessionInfo(ref szUser, ref szPassword, ref szSessionID);

                CMqCensusSession oCenSession = new CMqCensusSession();
                // This is set before OpenSession so that the session opens without authentication.
                oCenSession.Authenticate = false;
                IMqCenApp oCenApp = (IMqCenApp)oCenSession;

                // Do not use public session (it will conflict with valueMetrics Web site
                // in multiple instances
                object oSessionID = szSessionID;
                string szOptions = string.Empty;
                // The credentials and session value come from the service file, and any failure
                // there surfaces as an exception caught below.
                oCenApp.OpenSession(ref szUser, ref szPassword, ref oSessionID, ref szOptions);

                return oCenApp;
            }
            catch (Exception oEx)
            {
                // This one COM error code returns null without logging; every other failure is
                // logged before returning null.
                if (oEx.GetType() == typeof(System.Runtime.InteropServices.COMException) &&
                    ((System.Runtime.InteropServices.COMException)oEx).ErrorCode == -2147221023)
                    return null;
                else
                    MqEventLog.LogError(MqException.Wrap(oEx));

                return null;
            }
        }

        /// <summary>
        /// Gets the session ID from the Census server info
        /// </summary>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <param name="sessionFile"></param>
        private void GetCensusSessionInfo(ref string user, ref string password, ref string sessionFile)
        {
            try
            {
                // GetFolderPath returns "" when the folder does not exist on this system; the
                // plain common files folder is used then.
                string commonFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
                if (commonFilesFolder == "")
                    commonFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);

                string applicationFolder = Path.Combine(commonFilesFolder, "PelsaVik\\Service");
                string fileName = Path.Combine(applicationFolder, "CenService.xml");

                if (!File.Exists(fileName))
                {
                    throw new Exception(String.Format("The file {0} could not be found. The session cannot be opened", fileName));
                }

                XmlDocument oDoc = new XmlDocument();
                // With no resolver, external references in the file are not fetched while loading.
                oDoc.XmlResolver = null;
                oDoc.Load(fileName);

                XmlNamespaceManager oNm = new XmlNamespaceManager(oDoc.NameTable);
                // Row elements must be in the "#RowsetSchema" namespace, bound here to the prefix
                // "z", or the lookup finds nothing.
                oNm.AddNamespace("z", "#RowsetSchema");

                XmlNode oSessionNode = oDoc.SelectSingleNode("// z:row", oNm);
                if (oSessionNode == null)
                {
                    throw new Exception(String.Format("Missing data or bad format in file {0}. The session cannot be opened", fileName));
                }

                // A missing attribute throws a NullReferenceException, which is wrapped and
                // rethrown below.
                user = oSessionNode.Attributes["tUser"].InnerText;
                password = oSessionNode.Attributes["tPsw"].InnerText;
                sessionFile = oSessionNode.Attributes["tSessionInfo"].InnerText;

                user = MqHexDecode.Decode(user);
                sessionFile = MqHexDecode.Decode(sessionFile);

                // An empty password stays empty; only a non-empty one is decrypted. The user and
                // session values are always hex-decoded.
                if (password.Length > 0)
                    password = MqCenUtils.Decrypt(password);
            }
            catch (Exception oEx)
            {
                // Unlike the other helpers, this rethrows after logging; OpenPrivateSession
                // catches it and returns null.
                throw MqEventLog.LogError(MqException.Wrap(oEx));
            }
        }
        #endregion

    }
}
