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
                Macros = new MqSQL10.CMqMacroCollection(ParentApplication);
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

    [ComImport, Guid("4D2B7A61-3C1E-4F0A-9B8E-2E5B0C7D9A14")]
    public interface IMqRecordsMgr : _IMqRecordsMgr
    {
    }

    /// <summary>
    /// Adds, changes, reads, copies and deletes the records of the project's main table (the table of
    /// its fields with relationship 1). A record string is "fieldID=value;fieldID=value" as
    /// VNFldValueCollection.ToStringIDs writes it; the manager gives a new record the next nID.
    /// </summary>
    public class CMqRecordsMgr : IMqRecordsMgr, MqCenInt.IMqERecordsMgr
    {
        private RecordTable m_oTable;

        public void Initialize(ref _IMqCenApp objApp, ref CMqProject objProject)
        {
            m_oTable = new RecordTable(objProject, objProject.Fields.First(f => f.RelationshipType == 1));
        }

        public int Add(ref string strRecordInformation, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave = false)
        {
            return m_oTable.Insert(m_oTable.Columns(strRecordInformation, blnUrlDecode));
        }

        public bool Update(ref string strRecordInformations, ref int lngRecordID, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave,
                           bool blnOnlyUpdateIfChanged, ref bool blnRecordUpdated)
        {
            Dictionary<string, object> oColumns = m_oTable.Columns(strRecordInformations, blnUrlDecode);
            Dictionary<string, object> oOld = m_oTable.Read(lngRecordID);
            blnRecordUpdated = oOld != null && (!blnOnlyUpdateIfChanged || oColumns.Any(c => Convert.ToString(oOld[c.Key]) != Convert.ToString(c.Value)))
                               && m_oTable.Update(lngRecordID, oColumns) > 0;
            return oOld != null;
        }

        /// <summary>
        /// "name=value;..." of the fields named (by ID, column or global ID, ';'-separated) for the
        /// record, or for the record whose strConditionFieldName holds varConditionValue.
        /// </summary>
        public string GetInfo(ref int lngRecordID, ref string strFieldsName, string strConditionFieldName, object varConditionValue)
        {
            if (!string.IsNullOrEmpty(strConditionFieldName))
            {
                lngRecordID = m_oTable.Find(m_oTable.Field(strConditionFieldName).FieldName, varConditionValue);
            }
            Dictionary<string, object> oRow = m_oTable.Read(lngRecordID);
            List<string> lstInfo = new List<string>();
            foreach (string sName in strFieldsName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                lstInfo.Add(sName + "=" + MqUtilsNET.VNString.PropStringEncode(Convert.ToString(oRow[m_oTable.Field(sName).FieldName])));
            }
            return string.Join(";", lstInfo);
        }

        public bool DeleteRecord(int lngRecordID, ref bool blnRecycle)
        {
            return m_oTable.Delete(lngRecordID) > 0;
        }

        /// <summary>
        /// A new record with the values of the other, then those of the record string.
        /// </summary>
        public int Copy(int lngCopyFromID, string strRecordInformation = "")
        {
            Dictionary<string, object> oColumns = m_oTable.Read(lngCopyFromID);
            foreach (KeyValuePair<string, object> oDefault in m_oTable.Columns(strRecordInformation, false))
            {
                oColumns[oDefault.Key] = oDefault.Value;
            }
            return m_oTable.Insert(oColumns);
        }
    }

    /// <summary>
    /// Records of a sub-record table: the table of the sub-record field, whose rows hold their base
    /// record's ID in nParentID.
    /// </summary>
    public class CMqSubRecord : MqCenInt.IMqSubRecord
    {
        private int m_iBaseRecordID;
        private RecordTable m_oTable;

        public void Init(int lngBaseRecordID, CMqField objSubRecordField, IMqCenApp objApp, CMqProject objProject,
                         CMqFieldCollection objFields, MqCenInt.IMqSecurityContext objSecurityContext)
        {
            m_iBaseRecordID = lngBaseRecordID;
            m_oTable = new RecordTable(objProject, objSubRecordField);
        }

        public int Add(string strRecordInformation, object varFieldsToSkip, int lngOptions, bool blnUrlDecode)
        {
            Dictionary<string, object> oColumns = m_oTable.Columns(strRecordInformation, blnUrlDecode);
            oColumns[RecordTable.FLD_PARENT_ID] = m_iBaseRecordID;
            return m_oTable.Insert(oColumns);
        }

        public bool DELETE(int lngSubRecordID)
        {
            return m_oTable.Delete(lngSubRecordID, m_iBaseRecordID) > 0;
        }

        /// <summary>
        /// A copy of the sub-record under the new base record, without the values of the fields to skip.
        /// </summary>
        public int Copy(int lngNewBaseRecordID, int lngBaseSubRecordID, object arrFieldsToSkip)
        {
            Dictionary<string, object> oColumns = m_oTable.Read(lngBaseSubRecordID);
            foreach (object oSkip in arrFieldsToSkip as Array ?? new object[0])
            {
                oColumns.Remove(m_oTable.Field(oSkip.ToString()).FieldName);
            }
            oColumns[RecordTable.FLD_PARENT_ID] = lngNewBaseRecordID;
            return m_oTable.Insert(oColumns);
        }
    }

    /// <summary>
    /// Rows of one table of a project, keyed by nID, in the store that the table's fields name.
    /// </summary>
    internal class RecordTable
    {
        internal const string FLD_ID = "nID";
        internal const string FLD_PARENT_ID = "nParentID";
        private readonly CMqFieldCollection m_oFields;
        private readonly string m_sTable;
        private readonly ADODB.Connection m_oConnection;

        internal RecordTable(CMqProject oProject, CMqField oTableField)
        {
            cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
            m_oFields = oProject.Fields;
            m_sTable = oTableField.TableName;
            m_oConnection = oProject.GetAllDataStores().GetDataStoreByType(oTableField.TableDS).GetConnection(ref eOpen);
        }

        /// <summary>
        /// The field of the table named by ID, column or global ID.
        /// </summary>
        internal CMqField Field(string sName)
        {
            int iID;
            CMqField oField = int.TryParse(sName, out iID) ? m_oFields.GetFieldByID(iID) :
                m_oFields.FirstOrDefault(f => f.TableName == m_sTable && (string.Equals(f.FieldName, sName, StringComparison.OrdinalIgnoreCase) ||
                                                                         string.Equals(f.OriginalFieldCaption, sName, StringComparison.OrdinalIgnoreCase)));
            if (oField == null || oField.TableName != m_sTable)
            {
                throw new COMException("No field " + sName + " in " + m_sTable);
            }
            return oField;
        }

        /// <summary>
        /// The columns and values of a record string; the IDs are the manager's, so nID and nParentID are left out.
        /// </summary>
        internal Dictionary<string, object> Columns(string sRecordInformation, bool bUrlDecode)
        {
            Dictionary<string, object> oColumns = new Dictionary<string, object>();
            string sInfo = bUrlDecode ? System.Web.HttpUtility.UrlDecode(sRecordInformation) : sRecordInformation;
            foreach (System.Collections.DictionaryEntry oValue in MqUtilsNET.MqArguments.Parse(sInfo ?? "", ';'))
            {
                string sColumn = Field(oValue.Key.ToString()).FieldName;
                if (sColumn != FLD_ID && sColumn != FLD_PARENT_ID)
                {
                    oColumns[sColumn] = oValue.Value;
                }
            }
            return oColumns;
        }

        internal Dictionary<string, object> Read(int iID)
        {
            using (Mono.Data.Sqlite.SqliteCommand oCmd = m_oConnection.CreateCommand("SELECT * FROM [" + m_sTable + "] WHERE [" + FLD_ID + "] = @p0", iID))
            using (System.Data.IDataReader oReader = oCmd.ExecuteReader())
            {
                return oReader.Read() ? Enumerable.Range(0, oReader.FieldCount).ToDictionary(i => oReader.GetName(i), i => oReader.GetValue(i)) : null;
            }
        }

        internal int Find(string sColumn, object oValue)
        {
            using (Mono.Data.Sqlite.SqliteCommand oCmd = m_oConnection.CreateCommand("SELECT [" + FLD_ID + "] FROM [" + m_sTable + "] WHERE [" + sColumn + "] = @p0", oValue))
            {
                return MqCenUtilsNET.MqCenUtils.IfNullL(oCmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Adds the row under the next nID and gives that ID.
        /// </summary>
        internal int Insert(Dictionary<string, object> oColumns)
        {
            int iID;
            using (Mono.Data.Sqlite.SqliteCommand oMax = m_oConnection.CreateCommand("SELECT MAX([" + FLD_ID + "]) FROM [" + m_sTable + "]"))
            {
                iID = MqCenUtilsNET.MqCenUtils.IfNullL(oMax.ExecuteScalar()) + 1;
            }
            oColumns[FLD_ID] = iID;
            List<string> lstColumns = oColumns.Keys.ToList();
            Execute("INSERT INTO [" + m_sTable + "] ([" + string.Join("], [", lstColumns) + "]) VALUES (" +
                    string.Join(", ", lstColumns.Select((c, i) => "@p" + i)) + ")", lstColumns.Select(c => oColumns[c]));
            return iID;
        }

        internal int Update(int iID, Dictionary<string, object> oColumns)
        {
            List<string> lstColumns = oColumns.Keys.ToList();
            return Execute("UPDATE [" + m_sTable + "] SET " + string.Join(", ", lstColumns.Select((c, i) => "[" + c + "] = @p" + i)) +
                           " WHERE [" + FLD_ID + "] = @p" + lstColumns.Count, lstColumns.Select(c => oColumns[c]).Concat(new object[] { iID }));
        }

        /// <summary>
        /// Deletes the row; with a parent ID, only when the row belongs to that parent.
        /// </summary>
        internal int Delete(int iID, int iParentID = 0)
        {
            return Execute("DELETE FROM [" + m_sTable + "] WHERE [" + FLD_ID + "] = @p0" + (iParentID > 0 ? " AND [" + FLD_PARENT_ID + "] = @p1" : ""),
                           iParentID > 0 ? new object[] { iID, iParentID } : new object[] { iID });
        }

        private int Execute(string sSQL, IEnumerable<object> oValues)
        {
            using (Mono.Data.Sqlite.SqliteCommand oCmd = m_oConnection.CreateCommand(sSQL, oValues.ToArray()))
            {
                return oCmd.ExecuteNonQuery();
            }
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
