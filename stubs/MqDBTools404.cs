// Stand-in for the maker's MqDBTools404 COM component: data stores over SQLite files, their
// collection, and the field definitions of a project, read from its Def store's field table
// (tblFieldDefs, the stand-in's own).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace MqDBTools404
{
    public class CMqDataStore : _CMqDataStore
    {
        private cenProviderType m_eProvider = cenProviderType.cenSQLServerDataStore;
        private ADODB.Connection m_oConnection;

        /// <summary>
        /// VNProject.DataStoreType value of the store.
        /// </summary>
        public int DataStoreType { get; set; }

        /// <summary>
        /// The project that a Dat or Def store belongs to; 0 for the installation's stores.
        /// </summary>
        public int ProjectID { get; set; }

        public string DataStoreName { get; set; }

        /// <summary>
        /// The SQLite file of the store.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The SQL script that creates the store when its file is missing.
        /// </summary>
        public string ScriptPath { get; set; }

        /// <summary>
        /// The installation's stores, which a three-part name reaches.
        /// </summary>
        internal CMqDataStoreCollection Siblings { get; set; }

        public void set_GeneralProviderType(ref cenProviderType value)
        {
            m_eProvider = value;
        }

        public cenProviderType get_GeneralProviderType()
        {
            return m_eProvider;
        }

        public string ConnectionString()
        {
            return "Data Source=" + FilePath + ";Version=3";
        }

        /// <summary>
        /// The store's open connection, opened on first use and kept until CloseAllConnections.
        /// </summary>
        public ADODB.Connection GetConnection(ref cenDSConnectionReturnEnum eConnectionReturn)
        {
            if (m_oConnection == null)
            {
                m_oConnection = new ADODB.Connection();
                m_oConnection.ConnectionString = ConnectionString();
                m_oConnection.DataStore = this;
            }
            m_oConnection.Open();
            return m_oConnection;
        }

        internal void CloseConnection()
        {
            if (m_oConnection != null)
            {
                m_oConnection.Close();
            }
        }

        /// <summary>
        /// Creates the store's file from its script when the file is missing.
        /// </summary>
        internal void EnsureCreated()
        {
            if (!File.Exists(FilePath))
            {
                using (SqliteConnection oConn = new SqliteConnection(ConnectionString()))
                {
                    oConn.Open();
                    using (SqliteCommand oCmd = oConn.CreateCommand())
                    {
                        oCmd.CommandText = File.ReadAllText(ScriptPath);
                        oCmd.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    public class CMqDataStoreCollection : IEnumerable<CMqDataStore>
    {
        private readonly List<CMqDataStore> m_lstStores;

        public CMqDataStoreCollection(IEnumerable<CMqDataStore> oStores)
        {
            m_lstStores = oStores.ToList();
        }

        /// <summary>
        /// The first store of that VNProject.DataStoreType, null when there is none.
        /// </summary>
        public CMqDataStore GetDataStoreByType(int iDataStoreType)
        {
            return m_lstStores.FirstOrDefault(s => s.DataStoreType == iDataStoreType);
        }

        public CMqDataStore GetDataStoreByName(string sDataStoreName)
        {
            return m_lstStores.FirstOrDefault(s => string.Equals(s.DataStoreName, sDataStoreName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Closes the open connections of the stores; every connection of the stand-in is an ADO one.
        /// </summary>
        public void CloseAllConnections(ref cenDataStoreAttribute eAttribute)
        {
            if (eAttribute == cenDataStoreAttribute.cenActiveADOConn)
            {
                foreach (CMqDataStore oStore in m_lstStores)
                {
                    oStore.CloseConnection();
                }
            }
        }

        public IEnumerator<CMqDataStore> GetEnumerator()
        {
            return m_lstStores.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One row of the field table.
    /// </summary>
    public class CMqField
    {
        public int FieldID { get; set; }

        /// <summary>
        /// The column.
        /// </summary>
        public string FieldName { get; set; }

        public string TableName { get; set; }

        /// <summary>
        /// The field's global ID.
        /// </summary>
        public string OriginalFieldCaption { get; set; }

        /// <summary>
        /// VNDBUtils.TableRelationshipType value of the field's table.
        /// </summary>
        public int RelationshipType { get; set; }

        /// <summary>
        /// VNProject.DataStoreType value of the store that holds the table.
        /// </summary>
        public int TableDS { get; set; }

        public string Where { get; set; }

        /// <summary>
        /// The choices (nID, tName) of a choice field, in a table named after the global ID; null for
        /// another field.
        /// </summary>
        public DataTable ChoiceValues { get; set; }
    }

    public class CMqFieldCollection : IEnumerable<CMqField>
    {
        private readonly List<CMqField> m_lstFields = new List<CMqField>();

        /// <summary>
        /// The fields of the field table (nID, tColumn, tTable, tGlobalID, nRelationship, nTableDS,
        /// tWhere, tChoices "id=name;id=name") of a Def store.
        /// </summary>
        internal CMqFieldCollection(ADODB.Connection oDefConnection)
        {
            object oAffected;
            ADODB._Recordset oRS = oDefConnection.Execute("SELECT * FROM [tblFieldDefs] ORDER BY [nID]", out oAffected);
            for (; !oRS.EOF; oRS.MoveNext())
            {
                CMqField oField = new CMqField();
                oField.FieldID = MqCenUtilsNET.MqCenUtils.IfNullL(oRS.Fields["nID"]);
                oField.FieldName = MqCenUtilsNET.MqCenUtils.IfNull(oRS.Fields["tColumn"]);
                oField.TableName = MqCenUtilsNET.MqCenUtils.IfNull(oRS.Fields["tTable"]);
                oField.OriginalFieldCaption = MqCenUtilsNET.MqCenUtils.IfNull(oRS.Fields["tGlobalID"]);
                oField.RelationshipType = MqCenUtilsNET.MqCenUtils.IfNullL(oRS.Fields["nRelationship"]);
                oField.TableDS = MqCenUtilsNET.MqCenUtils.IfNullL(oRS.Fields["nTableDS"]);
                oField.Where = MqCenUtilsNET.MqCenUtils.IfNull(oRS.Fields["tWhere"]);
                string sChoices = MqCenUtilsNET.MqCenUtils.IfNull(oRS.Fields["tChoices"]);
                if (sChoices != "")
                {
                    oField.ChoiceValues = new DataTable(oField.OriginalFieldCaption);
                    oField.ChoiceValues.Columns.Add("nID", typeof(int));
                    oField.ChoiceValues.Columns.Add("tName", typeof(string));
                    foreach (DictionaryEntry oChoice in MqUtilsNET.MqArguments.Parse(sChoices, ';'))
                    {
                        oField.ChoiceValues.Rows.Add(int.Parse(oChoice.Key.ToString()), oChoice.Value);
                    }
                }
                m_lstFields.Add(oField);
            }
            oRS.Close();
        }

        public CMqField GetFieldByID(int iFieldID)
        {
            return m_lstFields.FirstOrDefault(f => f.FieldID == iFieldID);
        }

        /// <summary>
        /// The ID of the iIndex-th (from 1) field whose column or global ID is sName; 0 past the last.
        /// </summary>
        public int FindNextFieldIDByName(ref string sName, ref int iIndex)
        {
            string sFind = sName;
            CMqField oField = m_lstFields.Where(f => string.Equals(f.FieldName, sFind, StringComparison.OrdinalIgnoreCase) ||
                                                     string.Equals(f.OriginalFieldCaption, sFind, StringComparison.OrdinalIgnoreCase))
                                         .Skip(iIndex - 1).FirstOrDefault();
            return oField == null ? 0 : oField.FieldID;
        }

        public IEnumerator<CMqField> GetEnumerator()
        {
            return m_lstFields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CMQADOUtilities
    {
        /// <summary>
        /// The largest value of the column, 0 for an empty table.
        /// </summary>
        public int GetMaxID(ref ADODB.Connection oConnection, string sTable, string sField, object oWhere)
        {
            object oAffected;
            ADODB._Recordset oRS = oConnection.Execute("SELECT MAX([" + sField + "]) AS [MaxID] FROM [" + sTable + "]" +
                                                       (oWhere == null ? "" : " WHERE " + oWhere), out oAffected);
            int iMax = MqCenUtilsNET.MqCenUtils.IfNullL(oRS.Fields["MaxID"]);
            oRS.Close();
            return iMax;
        }
    }
}
