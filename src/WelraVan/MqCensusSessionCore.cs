/*
 * Wraps a Census COM application (IMqCenApp) for web code. It opens logons from a token, a
 * signature or a name and password, and can cache the application in ASP.NET session state under
 * "MqSession". It also exposes the current project, the user ID, the realm and connection cleanup.
 * Every OpenSession overload ends by creating a new CMqCensusSession, storing it in m_MqCenApp and
 * calling its OpenSession with the stored user name, password, session-info path and registry
 * profile. Most other members go through m_MqCenApp, so a logon, UseActiveSession or the IMqCenApp
 * constructor must come first. The Stateless flag decides whether the HTTP session is written and
 * checked.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Data.OleDb;
using MqUtilsNET;
using System.Runtime.InteropServices;
using MqCenUtilsNET;
using System.Web.SessionState;


namespace WelraVan
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class MqCensusSessionCore
    {
        /// <summary>
        /// the registry profile for the registry stored in charting options
        /// </summary>
        string _sRegistryProfile = "";

        /// <summary>
        /// the project name
        /// </summary>
        string _sProjectName = "";

        /// <summary>
        /// server files
        /// </summary>
        bool _bServerFiles = true;

        /// <summary>
        /// our MC app
        /// </summary>
        MqCenX20.IMqCenApp m_MqCenApp;

        /// <summary>
        /// current project
        /// </summary>
        VNProject _oCurrentProject;

        /// <summary>
        /// the user name
        /// </summary>
        string _sUserName;

        /// <summary>
        /// our userID
        /// </summary>
        int m_iUserID;

        /// <summary>
        /// our realm for our current user
        /// </summary>
        string m_sRealm = "";

        /// <summary>
        /// the password
        /// </summary>
        string _sPassword;

        /// <summary>
        /// the session info file
        /// </summary>
        string _sSessionInfoFile;

        /// <summary>
        /// stateless
        /// </summary>
        bool _bStateless;

        /// <summary>
        /// our projects collection
        /// </summary>
        VNProjectCollection m_oProjects;

        /// <summary>
        /// constructor
        /// </summary>
        public MqCensusSessionCore()
        {
            // m_MqCenApp stays null here until an OpenSession overload or UseActiveSession sets
            // it.
            Init();
        }
        public MqCensusSessionCore(MqCenX20.IMqCenApp oCenApp)
        {
            m_MqCenApp = oCenApp;
            Init();
        }
        private void Init()
        {
            m_oProjects = new VNProjectCollection(this);
        }

        public VNProject CurrentProject
        {

            /// <summary>
            /// returns the current project
            /// </summary>
            ///
            get
            {
                // Wraps the application's current project lazily on first read; this needs
                // m_MqCenApp to be set already.
                if (_oCurrentProject == null)
                {
                    _oCurrentProject = new VNProject(m_MqCenApp.CurrentProject,this);
                }
                return _oCurrentProject;
            }
            /// <summary>
            /// sets the current project
            /// </summary>
            /// 
            set
            {
                _oCurrentProject = value;
            }
        }

        /// <summary>
        /// returns a reference to our census session
        /// </summary>
        /// 

        public object Session
        {
            get
            {
                // Returns the same object as CenSessionApp, typed as object.
                return m_MqCenApp;
            }
        }

        /// <summary>
        /// exposes our CenApp
        /// </summary>
        /// 
        [ComVisible(true)]
        public MqCenX20.IMqCenApp CenSessionApp
        {
            get
            {
                return m_MqCenApp;
            }
        }

        /// <summary>
        /// stateless
        /// </summary>
        /// 
        public Boolean Stateless
        {
            get
            {
                return _bStateless;
            }
            set
            {
                _bStateless = value;
            }
        }

        /// <summary>
        /// Parses the token and Open Session.
        /// </summary>
        /// <returns></returns>
        public bool OpenSession(ASPTypeLibrary.Request oRequest)
        {
            try
            {
                int iLogonType = 0;
                string sUserName = "";
                string sUserToken = "";
                bool retVal = false;

                // Fills the user name and token from the request; the token is checked before any
                // logon is tried.
                VNAuthenticator.GetAuthenticationParams(oRequest, ref sUserName, ref sUserToken);
                MqEventLog.LogInformation("OpenSession with " + sUserName);
                // An empty token returns false without validation or logon.
                if (sUserToken != "")
                {
                    if (VNTokenMgr.Validate(sUserToken, oRequest) == true)
                    {
                        // Token logons use the guest-allowed anonymous logon type with an empty
                        // password.
                        iLogonType = (int)WelraVanInt.CENSUS_LOGON.LOGON_ANON_ALLOW_GUEST;
                        string sCenSessionFileLoc = this.GetASPCenSessionFileLocation(oRequest);
                        MqEventLog.LogInformation("sCenSessionFileLoc=" + sCenSessionFileLoc);
                        retVal = OpenSession(sUserName, "", sCenSessionFileLoc, iLogonType);
                    }
                    else
                    {
                        MqEventLog.LogInformation("Open Session - token not valid");
                    }
                }   
                return retVal;
            }
            catch (Exception eX)
            {
                MqEventLog.LogError(eX);
                return false;
            }
        }

        public void OpenSession(string UserName, string Signature, HttpRequest Request, string CenSessionFileLocation)
        {
            // The signature is checked before any field changes, so a bad signature throws and
            // leaves the object as it was.
            if (!MqSignature.VerifySignature(Signature, Request, true, true, null))
            {
                throw new Exception("Signature invalid");
            }

            _sUserName = UserName;
            _sPassword = "";

            // A blank location falls back to the path derived from the current ASP.NET request
            // folder.
            if (string.IsNullOrWhiteSpace(CenSessionFileLocation))
            {
                _sSessionInfoFile = GetASPNetCenSessionFileLocation();
            }
            else
            {
                _sSessionInfoFile = CenSessionFileLocation;
            }

            MqCenX20.CMqCensusSession oCenApp = new MqCenX20.CMqCensusSession();

            oCenApp.LogonType = (int) WelraVanInt.CENSUS_LOGON.CENSUS_LOGON_FROM_ASP;

            m_MqCenApp = oCenApp;

            object oCenSessionFileLocation = _sSessionInfoFile;

            MqEventLog.LogInformation("MqCensusSessionCore.OpenSession Username - " + UserName);
            MqEventLog.LogInformation("MqCensusSessionCore.OpenSession SessionInfoFile - " + _sSessionInfoFile);
            MqEventLog.LogInformation("MqCensusSessionCore.OpenSession RegistryProfile - " + _sRegistryProfile);

            // Values are passed by ref, so the COM call may change the stored user name, password
            // and profile.
            if (!m_MqCenApp.OpenSession(ref _sUserName, ref _sPassword, ref oCenSessionFileLocation, ref _sRegistryProfile))
            {
                throw new Exception("Logon failed");
            }

            // This overload reads the Stateless property as already set rather than taking it as a
            // parameter, and it needs HttpContext.Current with a session.
            if (_bStateless == false)
            {
                HttpContext.Current.Session.Add("MqSession", m_MqCenApp);
            }
        }

        public void OpenSession(string UserName,
                                string Password,
                                string CenSessionFileLocation,
                                HttpSessionState oASPNetSession,
                                bool Stateless = false)
        {
            try
            {
                // Stored before the logon so that later DoesSessionExist calls honour it; unlike
                // the signature overload, failures here are only logged.
                _bStateless = Stateless;

                // Logon type 0 leaves the COM object's LogonType unchanged, because the private
                // overload applies only positive values.
                if (OpenSession(UserName, Password, CenSessionFileLocation, 0) && _bStateless == false)
                {
                    oASPNetSession.Add("MqSession", m_MqCenApp);
                }
            }
            catch (System.Exception eX)
            {
                MqEventLog.LogError(eX);
            }
        }

        private bool OpenSession(string UserName,
                                    string Password,
                                    string CenSessionFileLocation,
                                    int iLogonType = (int) WelraVanInt.CENSUS_LOGON.CENSUS_LOGON_DEFAULT)
        {
            try
            {
                _sUserName = UserName;
                _sPassword = Password;
                _sSessionInfoFile = CenSessionFileLocation;

                MqCenX20.CMqCensusSession oCenApp = new MqCenX20.CMqCensusSession();
                m_MqCenApp = oCenApp;

                object oCenSessionFileLocation = _sSessionInfoFile;

                MqEventLog.LogInformation("MqCensusSessionCore.OpenSession Username - " + UserName);
                MqEventLog.LogInformation("MqCensusSessionCore.OpenSession SessionInfoFile - " + _sSessionInfoFile);
                MqEventLog.LogInformation("MqCensusSessionCore.OpenSession CenSessionFileLocation - " + CenSessionFileLocation);

                // Only positive logon types override the value the new CMqCensusSession starts
                // with.
                if (iLogonType > 0)
                {
                    oCenApp.LogonType = iLogonType;
                }
                return m_MqCenApp.OpenSession(ref _sUserName, ref _sPassword, ref oCenSessionFileLocation, ref _sRegistryProfile);
            }
            catch (System.Exception eX)
            {
                MqEventLog.LogError(eX);
                return false;
            }

        }

        /// <summary>
        /// closes a census web session
        /// </summary>
        public void CloseSession()
        {
            // Requires an opened or attached application, because m_MqCenApp is used directly.
            m_MqCenApp.CloseSession();
        }

        /// <summary>
        /// tests if an MqSession object exists
        /// </summary>
        public bool DoesSessionExist()
        {
            // A stateless object always reports no session, even if one is stored in the HTTP
            // session.
            if (_bStateless == true)
            {
                return false;
            }
            if (HttpContext.Current.Session["MqSession"] == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// retrieves sesison
        /// </summary>
        public void UseActiveSession()
        {
            // If nothing is stored under "MqSession", this sets m_MqCenApp to null.
            m_MqCenApp = (MqCenX20.IMqCenApp)HttpContext.Current.Session["MqSession"];
        }

        public VNProject OpenProject(string ProjectName)
        {
            object oProjName = ProjectName;
            // Reset to true on every call because the COM call takes it by ref and may change it.
            _bServerFiles = true;
            MqCenX20.CMqProject pProj = m_MqCenApp.OpenProject(ref oProjName, ref _bServerFiles);
            // Replaces the current project wrapper; the previous one is not closed here.
            _oCurrentProject = new VNProject(pProj,this);
            return _oCurrentProject;

        }

        public void CloseProject()
        {
            // Uses the field directly, so it needs OpenProject, the CurrentProject getter or the
            // setter to have run first.
            _oCurrentProject.Close();
        }

        public string GetUserName()
        {
            return m_MqCenApp.User;
        }

        public int GetUserID()
        {
            // Zero means not yet loaded, so a lookup that returns 0 is repeated on every call.
            if (m_iUserID == 0)
            {
                m_iUserID = UserAccount.GetUserID(this.GetUserName(), this);
            }
            return m_iUserID;
        }

        public string GetRealm()
        {
            // An empty string means not yet loaded, so a user whose realm is empty is queried
            // again on each call.
            if (m_sRealm == "")
            {
                string sUserName = m_MqCenApp.User;
                VNDBUtils.VNDataStore oDS = this.GetUsersDataStore();
                string sSQL = "SELECT [" + VNUser.FLD_ACCESSIBLE_TO + "] " +
                                "FROM [" + VNUser.TBL_USER + "] " +
                                "WHERE [" + VNUser.FLD_USER_NAME + "] =" + MqUtilsNET.VNString.SurroundSingleQuote(sUserName);
                
                m_sRealm = MqCenUtils.IfNull(oDS.ExecuteScalar(sSQL));

            }
            return m_sRealm;
        }

        public string GetASPCenSessionFileLocation(ASPTypeLibrary.Request oRequest)
        {
            string sVDPath = VNWebUtils.GetServerVariable("APPL_PHYSICAL_PATH", oRequest);
            return GetCenSessionPath(sVDPath);
        }

        public string GetASPNetCenSessionFileLocation()
        {
            // MapPath(".") gives the folder of the current request; the next step removes its last
            // segment, e.g. C:\site\app\HTML becomes C:\site\app.
            string sVDPath = HttpContext.Current.Server.MapPath(".");
            MqEventLog.LogInformation("GetCenSessionFileLocation - Current location " + sVDPath);

            // With no backslash in the path, LastIndexOf returns -1 and Substring throws.
            sVDPath = sVDPath.Substring(0, sVDPath.LastIndexOf(@"\"));
            MqEventLog.LogInformation("GetCenSessionFileLocation - Current VD " + sVDPath);

            return GetCenSessionPath(sVDPath);

        }

        private string GetCenSessionPath(string sVDPath)
        {
            try
            {
                MqEventLog.LogInformation("GetCenSessionPath for " + sVDPath);
                
                MqCenX20.CMqSessionInfo oCenSessionInfo = new MqCenX20.CMqSessionInfo();

                string sSessionInfoXMLLoc = System.IO.Path.Combine(sVDPath, oCenSessionInfo.DEFAULT_SESSION_INFO_FILE_NAME);
                MqEventLog.LogInformation("GetCenSessionFileLocation - CenInfoSession.xml location " + sSessionInfoXMLLoc);
                // The COM object resolves the real session path from the default session-info file
                // in that folder; any error returns "".
                return oCenSessionInfo.GetCenSessionXMLPath(ref sSessionInfoXMLLoc);
            }
            catch (System.Exception eX)
            {
                MqEventLog.LogError(eX);
                return "";
            }
        }

        public string GetBaseProjectName(int TemplateID)
        {
            MqEventLog.LogInformation("Get base project name for templateID " + TemplateID);

            string connectionString = GetCensusLicensesConnectionString();

            // The base project is the row for this template whose nBaseProjectID is -1.
            string sql = string.Format("SELECT tName FROM tblProjects WHERE nTemplateID = {0} AND nBaseProjectID = {1}", TemplateID, -1);
            OleDbConnection conn = new OleDbConnection(connectionString);
            object scalar;
            try
            {
                MqEventLog.LogInformation("DB connection open");
                conn.Open();
                OleDbCommand command = new OleDbCommand(sql, conn);
                scalar = command.ExecuteScalar();
            }
            finally
            {
                MqEventLog.LogInformation("DB connection closed");
                // The finally block closes the connection even when Open or the query throws.
                conn.Close();
                conn.Dispose();
            }
            return MqCenUtils.IfNull(scalar);
        }

        /// <summary>
        /// Returns the index of the occurrence-th match. Search starts at index + 1, so a match at
        /// position 0 is never found. Example: "a\b\c" with "\" and 2 finds 1 first, then 3, and
        /// returns 3. An occurrence below 1 returns -1.
        /// </summary>
        private int IndexOfOccurence(string s, string match, int occurence)
        {
            int i = 1;
            int index = 0;

            while (i <= occurence && (index = s.IndexOf(match, index + 1)) != -1)
            {
                if (i == occurence)
                    return index;

                i++;
            }
            return -1;
        }

        public void CloseAllConnections()
        {
            // Acts only for a stateful object with a stored session, and attaches to that stored
            // application first.
            if (DoesSessionExist() == true)
            {
                MqEventLog.LogInformation("MqCensusSessionCore.CloseAllConnections called");

                UseActiveSession();

                // Two passes, one for active ADO connections and one for active DAO connections.
                MqDBTools404.cenDataStoreAttribute eAttr = MqDBTools404.cenDataStoreAttribute.cenActiveADOConn;
                m_MqCenApp.DataStores.CloseAllConnections(ref eAttr);

                eAttr = MqDBTools404.cenDataStoreAttribute.cenActiveDAOConn;
                m_MqCenApp.DataStores.CloseAllConnections(ref eAttr);
                //  SqlClient use connection pooling. Closing session will call connection close method instead
                //  of really closing the connection. Use SqlConnection.ClearAllPools() to force the connection
                //  to close.
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }
            else
            {
                MqEventLog.LogInformation("MqCensusSessionCore.CloseAllConnections called, no session or already closed");
            }
        }

        public VNProjectCollection Projects
        {
            get
            {
                // Created in Init, so it exists even before any logon.
                return m_oProjects;
            }
        }

    }
}
