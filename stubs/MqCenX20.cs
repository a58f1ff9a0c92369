// Stand-in for the Census application's COM component MqCenX20 (the Census session, its projects,
// records and sub-records, session info, security and user managers), with the WelraVanInt logon
// types and MqCenInt's security context. The installation is a session file (XML) that lists the
// data stores, each an SQLite file made from the SQL script it names when the file is missing;
// the projects are the rows of the Licenses store's tblProjects, the users those of tblUser in the
// Users store. Signing in is a stand-in: a user that tblUser holds is let in, no other.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using MqDBTools404;

namespace WelraVanInt
{
    public enum CENSUS_LOGON
    {
        CENSUS_LOGON_DEFAULT = 0,
        CENSUS_LOGON_FROM_ASP = 1,
        LOGON_ANON_ALLOW_GUEST = 2
    }
}

namespace MqCenInt
{
    /// <summary>
    /// The signed-in user's security context, which sub-records are initialized with.
    /// </summary>
    public interface IMqSecurityContext
    {
    }
}

namespace MqCenX20
{
    public interface _IMqCenApp
    {
        CMqProject CurrentProject { get; }
        bool OpenSession(ref string strUserName, ref string strPassword, ref object varSessionInfo, ref string strRegistryProfile);
        void CloseSession();
        CMqProject OpenProject(ref object varProject, ref bool blnServerFiles);
        string User { get; }
        CMqDataStoreCollection DataStores { get; }
        CMqProjectCollection Projects { get; }
        object Authenticator { get; }
    }

    public interface IMqCenApp : _IMqCenApp
    {
    }

    public class CMqCensusSession : IMqCenApp, MqCenInt.IMqSecurityContext
    {
        private const string TBL_PROJECTS = "tblProjects";

        public int LogonType { get; set; }

        public bool Authenticate { get; set; }

        public string User { get; private set; }

        public CMqDataStoreCollection DataStores { get; private set; }

        public CMqProjectCollection Projects { get; private set; }

        public CMqProject CurrentProject { get; internal set; }

        public object Authenticator
        {
            get { return this; }
        }

        /// <summary>
        /// Loads the stores of the session file, creating the missing ones, and the projects.
        /// Throws for a user that the Users store's tblUser does not hold.
        /// </summary>
        public bool OpenSession(ref string strUserName, ref string strPassword, ref object varSessionInfo, ref string strRegistryProfile)
        {
            string sSessionFile = Path.GetFullPath(varSessionInfo.ToString());
            string sFolder = Path.GetDirectoryName(sSessionFile);
            List<CMqDataStore> lstStores = new List<CMqDataStore>();
            foreach (XElement oStore in XDocument.Load(sSessionFile).Root.Elements("DataStore"))
            {
                CMqDataStore oDataStore = new CMqDataStore();
                oDataStore.DataStoreType = (int)oStore.Attribute("type");
                oDataStore.ProjectID = (int?)oStore.Attribute("project") ?? 0;
                oDataStore.DataStoreName = (string)oStore.Attribute("name");
                cenProviderType eProvider = (cenProviderType)(int)oStore.Attribute("provider");
                oDataStore.set_GeneralProviderType(ref eProvider);
                oDataStore.FilePath = Path.Combine(sFolder, (string)oStore.Attribute("file"));
                oDataStore.ScriptPath = Path.Combine(sFolder, (string)oStore.Attribute("script"));
                oDataStore.EnsureCreated();
                lstStores.Add(oDataStore);
            }
            CMqDataStoreCollection oStores = new CMqDataStoreCollection(lstStores);
            foreach (CMqDataStore oStore in oStores)
            {
                oStore.Siblings = oStores;
            }

            cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
            object oAffected;
            ADODB.Connection oUsers = oStores.GetDataStoreByType(16).GetConnection(ref eOpen);
            using (Mono.Data.Sqlite.SqliteCommand oCmd = oUsers.CreateCommand("SELECT COUNT(*) FROM [tblUser] WHERE [tUserName] = @p0", strUserName))
            {
                if (Convert.ToInt32(oCmd.ExecuteScalar()) == 0)
                {
                    throw new COMException("The user " + strUserName + " cannot sign in.");
                }
            }

            List<CMqProject> lstProjects = new List<CMqProject>();
            ADODB._Recordset oRS = oStores.GetDataStoreByType(8).GetConnection(ref eOpen)
                                          .Execute("SELECT * FROM [" + TBL_PROJECTS + "] ORDER BY [nID]", out oAffected);
            for (; !oRS.EOF; oRS.MoveNext())
            {
                CMqProject oProject = new CMqProject();
                oProject.ProjectID = MqCenUtilsNET.MqCenUtils.IfNullL(oRS.Fields["nID"]);
                oProject.ProjectName = MqCenUtilsNET.MqCenUtils.IfNull(oRS.Fields["tName"]);
                oProject.TemplateID = MqCenUtilsNET.MqCenUtils.IfNullL(oRS.Fields["nTemplateID"]);
                oProject.Stores = oStores;
                lstProjects.Add(oProject);
            }
            oRS.Close();

            User = strUserName;
            DataStores = oStores;
            Projects = new CMqProjectCollection(lstProjects);
            return true;
        }

        public void CloseSession()
        {
            cenDataStoreAttribute eAttr = cenDataStoreAttribute.cenActiveADOConn;
            DataStores.CloseAllConnections(ref eAttr);
            CurrentProject = null;
            User = null;
        }

        /// <summary>
        /// Opens the project of that name and makes it the current one.
        /// </summary>
        public CMqProject OpenProject(ref object varProject, ref bool blnServerFiles)
        {
            string sName = varProject.ToString();
            CMqProject oProject = Projects.Items.FirstOrDefault(p => string.Equals(p.ProjectName, sName, StringComparison.OrdinalIgnoreCase));
            if (oProject == null)
            {
                throw new COMException("No project named " + sName);
            }
            _IMqCenApp oApp = this;
            oProject.InitializeProject(ref oApp);
            ADODB.Connection oConn = null;
            bool bClosing = false, bUseTransactions = false;
            oProject.OpenProject(ref oConn, ref bClosing, ref bUseTransactions);
            CurrentProject = oProject;
            return oProject;
        }
    }

    public class CMqProjectCollection
    {
        internal CMqProjectCollection(List<CMqProject> lstProjects)
        {
            Items = lstProjects;
        }

        internal List<CMqProject> Items { get; private set; }

        public object[] ItemsArray()
        {
            return Items.Cast<object>().ToArray();
        }
    }

    public class CMqProject : _CMqProject
    {
        private CMqFieldCollection m_oFields;

        public int ProjectID { get; set; }

        public string ProjectName { get; internal set; }

        public int TemplateID { get; internal set; }

        internal CMqDataStoreCollection Stores { get; set; }

        internal _IMqCenApp Application { get; private set; }

        public MqSQL10.CMqMacroCollection Macros { get; set; }

        public void InitializeProject(ref _IMqCenApp ParentApplication)
        {
            Application = ParentApplication;
            if (Macros == null)
            {
                Macros = new MqSQL10.CMqMacroCollection();
            }
        }

        /// <summary>
        /// Opens the project's stores; the connection given is the Licenses store's and is not
        /// needed by the stand-in.
        /// </summary>
        public void OpenProject(ref ADODB.Connection oConnection, ref bool blnClosing, ref bool blnUseTransactions)
        {
            cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
            foreach (CMqDataStore oStore in GetAllDataStores().Where(s => s.ProjectID == ProjectID))
            {
                oStore.GetConnection(ref eOpen);
            }
        }

        public bool CloseProject()
        {
            foreach (CMqDataStore oStore in GetAllDataStores().Where(s => s.ProjectID == ProjectID))
            {
                oStore.CloseConnection();
            }
            m_oFields = null;
            return true;
        }

        public CMqDataStoreCollection DataStores
        {
            get { return GetAllDataStores(); }
        }

        /// <summary>
        /// The installation's stores and the project's own Dat and Def stores.
        /// </summary>
        public CMqDataStoreCollection GetAllDataStores()
        {
            return new CMqDataStoreCollection(Stores.Where(s => s.ProjectID == 0 || s.ProjectID == ProjectID));
        }

        /// <summary>
        /// The fields of the project's Def store, read once.
        /// </summary>
        public CMqFieldCollection Fields
        {
            get
            {
                if (m_oFields == null)
                {
                    cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
                    m_oFields = new CMqFieldCollection(GetAllDataStores().GetDataStoreByType(64).GetConnection(ref eOpen));
                }
                return m_oFields;
            }
        }

        /// <summary>
        /// A records manager on this project.
        /// </summary>
        public CMqRecordsMgr Record
        {
            get
            {
                CMqRecordsMgr oRecords = new CMqRecordsMgr();
                _IMqCenApp oApp = Application;
                CMqProject oProject = this;
                oRecords.Initialize(ref oApp, ref oProject);
                return oRecords;
            }
        }
    }

    public class CMqSessionInfo
    {
        public string DEFAULT_SESSION_INFO_FILE_NAME
        {
            get { return "CenInfoSession.xml"; }
        }

        /// <summary>
        /// The full path of the session file that the CenInfoSession.xml file names, relative to its
        /// folder: &lt;CenInfoSession sessionFile="..." /&gt;.
        /// </summary>
        public string GetCenSessionXMLPath(ref string strSessionInfoXMLPath)
        {
            string sSessionFile = (string)XDocument.Load(strSessionInfoXMLPath).Root.Attribute("sessionFile");
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(strSessionInfoXMLPath), sSessionFile));
        }
    }

    /// <summary>
    /// Census settings object; WelraVan only creates it.
    /// </summary>
    public class CMqSetting
    {
    }

    [ComImport, Guid("4D2B7A61-3C1E-4F0A-9B8E-2E5B0C7D9A14")]
    public interface IMqRecordsMgr : _IMqRecordsMgr
    {
    }

    public class CMqRecordsMgr : IMqRecordsMgr, MqCenInt.IMqERecordsMgr
    {
        private const string ISSUE = "Records: issues, copies of records and sub-records, field-value strings (jobs 10, 19, 20, 21)";

        private _IMqCenApp m_oApp;
        private CMqProject m_oProject;

        public void Initialize(ref _IMqCenApp objApp, ref CMqProject objProject)
        {
            m_oApp = objApp;
            m_oProject = objProject;
        }

        public int Add(ref string strRecordInformation, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave = false)
        {
            throw new NotImplementedException(ISSUE);
        }

        public bool Update(ref string strRecordInformations, ref int lngRecordID, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave,
                           bool blnOnlyUpdateIfChanged, ref bool blnRecordUpdated)
        {
            throw new NotImplementedException(ISSUE);
        }

        public string GetInfo(ref int lngRecordID, ref string strFieldsName, string strConditionFieldName, object varConditionValue)
        {
            throw new NotImplementedException(ISSUE);
        }

        public bool DeleteRecord(int lngRecordID, ref bool blnRecycle)
        {
            throw new NotImplementedException(ISSUE);
        }

        public int Copy(int lngCopyFromID, string strRecordInformation = "")
        {
            throw new NotImplementedException(ISSUE);
        }
    }

    public class CMqSubRecord : MqCenInt.IMqSubRecord
    {
        private const string ISSUE = "Records: issues, copies of records and sub-records, field-value strings (jobs 10, 19, 20, 21)";

        public void Init(int lngBaseRecordID, CMqField objSubRecordField, IMqCenApp objApp, CMqProject objProject,
                         CMqFieldCollection objFields, MqCenInt.IMqSecurityContext objSecurityContext)
        {
            throw new NotImplementedException(ISSUE);
        }

        public int Add(string strRecordInformation, object varFieldsToSkip, int lngOptions, bool blnUrlDecode)
        {
            throw new NotImplementedException(ISSUE);
        }

        public bool DELETE(int lngSubRecordID)
        {
            throw new NotImplementedException(ISSUE);
        }

        public int Copy(int lngNewBaseRecordID, int lngBaseSubRecordID, object arrFieldsToSkip)
        {
            throw new NotImplementedException(ISSUE);
        }
    }

    /// <summary>
    /// Object security over a plain access table of the Users store: tblObjectAccess (nTableTypeID,
    /// nObjectID, nUserID, nGroupID) lets a user, or the members of a group (tblGroupMembership), see
    /// an object. Feature IDs are not told apart: a listed object is available for every feature.
    /// </summary>
    public class CMqSecurityMgr : MqCenInt.IMqSecurityMgr
    {
        private const string TBL_ACCESS = "tblObjectAccess";
        private const string DEFAULT_ALIAS = "oObj";

        private _IMqCenApp m_oCenApp;
        private CMqDataStore m_oUsersDataStore;

        /// <summary>
        /// oObject is the Users store that holds the access table.
        /// </summary>
        public void Initialize(object oCenApp, object oObject, object oVariant)
        {
            m_oCenApp = (_IMqCenApp)oCenApp;
            m_oUsersDataStore = (CMqDataStore)oObject;
        }

        /// <summary>
        /// "alias.joinField IN (the objects of that table type listed for the signed-in user or a
        /// group of the user's)"; fills in an empty alias.
        /// </summary>
        public string GetAvailableObjectsWhere(string strFeatureIDs, MqCenInt.cenTableTypeID lngObjectTableTypeID, bool blnUseDSDerivedTableName,
                                               ref string strObjectTableAlias, ref string strObjectTableName, string strObjectTableJoinField,
                                               ref string strSecurityTableName)
        {
            int iUserID = MqCenUtilsNET.MqCenUtils.IfNullL(new VNDBUtils.VNDataStore(m_oUsersDataStore)
                              .ExecuteScalar("SELECT [nID] FROM [tblUser] WHERE [tUserName] = @p0", m_oCenApp.User));
            if (strObjectTableAlias == "")
            {
                strObjectTableAlias = DEFAULT_ALIAS;
            }
            return "[" + strObjectTableAlias + "].[" + strObjectTableJoinField + "] IN (SELECT [nObjectID] FROM [" + TBL_ACCESS + "]" +
                   " WHERE [nTableTypeID] = " + (int)lngObjectTableTypeID + " AND ([nUserID] = " + iUserID +
                   " OR [nGroupID] IN (SELECT [nGroupID] FROM [tblGroupMembership] WHERE [nUserID] = " + iUserID + ")))";
        }
    }

    /// <summary>
    /// User records: the rows of the Users store's tblUser.
    /// </summary>
    public class CMqUserMgr
    {
        private CMqDataStoreCollection m_oDataStores;

        public void InitializeEx(ref object oDataStores)
        {
            m_oDataStores = (CMqDataStoreCollection)oDataStores;
        }

        /// <summary>
        /// The user's tblUser row; EOF when there is none.
        /// </summary>
        public ADODB.Recordset GetUserInfoByID(ref int lngUserID)
        {
            cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
            ADODB.Recordset oRS = new ADODB.Recordset();
            oRS.Fill(m_oDataStores.GetDataStoreByType(16).GetConnection(ref eOpen), "SELECT * FROM [tblUser] WHERE [nID] = @p0", lngUserID);
            return oRS;
        }
    }
}
