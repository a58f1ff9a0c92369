// Stand-in for the maker's VNDBUtils library: a data store that runs SQL on the stand-in's SQLite
// stores, and .NET views of the project's fields and choice tables.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;
using MqDBTools404;

namespace VNDBUtils
{
    public enum TableRelationshipType
    {
        trtAny = -1,
        RelationshipNone = 0,
        RelationshipExisting = 1,
        RelationshipNew = 2,
        RelationshipMultipleChoiceOther = 3
    }

    public class VNDataStore
    {
        private readonly CMqDataStore m_oDataStore;

        public VNDataStore(CMqDataStore oDataStore)
        {
            m_oDataStore = oDataStore;
        }

        public object MQDataStore
        {
            get { return m_oDataStore; }
        }

        public int ProviderType
        {
            get { return (int)m_oDataStore.get_GeneralProviderType(); }
        }

        /// <summary>
        /// The rows of the query in the first table of the set. aValues bind @p0, @p1, ...
        /// </summary>
        public DataSet ExecuteQuery(string sSQL, params object[] aValues)
        {
            DataSet oDS = new DataSet();
            using (SqliteCommand oCmd = Command(sSQL, aValues))
            using (SqliteDataAdapter oAdapter = new SqliteDataAdapter(oCmd))
            {
                oAdapter.Fill(oDS);
            }
            return oDS;
        }

        /// <summary>
        /// The first column of the first row, null when there is no row or the value is NULL.
        /// </summary>
        public object ExecuteScalar(string sSQL, params object[] aValues)
        {
            using (SqliteCommand oCmd = Command(sSQL, aValues))
            {
                object oValue = oCmd.ExecuteScalar();
                return oValue is DBNull ? null : oValue;
            }
        }

        /// <summary>
        /// The first column of every row, each surrounded by sQualifier, joined with sDelimiter.
        /// </summary>
        public string ExecuteScalarList(string sSQL, string sDelimiter, string sQualifier)
        {
            List<string> lstValues = new List<string>();
            foreach (DataRow oRow in ExecuteQuery(sSQL).Tables[0].Rows)
            {
                lstValues.Add(sQualifier + oRow[0] + sQualifier);
            }
            return string.Join(sDelimiter, lstValues);
        }

        private SqliteCommand Command(string sSQL, object[] aValues)
        {
            cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
            return m_oDataStore.GetConnection(ref eOpen).CreateCommand(sSQL, aValues);
        }
    }

    public class Field
    {
        private readonly CMqField m_oField;

        public Field(CMqField oField)
        {
            m_oField = oField;
        }

        public string Name
        {
            get { return m_oField.FieldName; }
        }

        public string Table
        {
            get { return m_oField.TableName; }
        }

        /// <summary>
        /// VNProject.DataStoreType value of the table's store.
        /// </summary>
        public int TableDS
        {
            get { return m_oField.TableDS; }
        }

        public TableRelationshipType RelationShipType
        {
            get { return (TableRelationshipType)m_oField.RelationshipType; }
        }

        public ChoiceTable ChoiceValues
        {
            get { return m_oField.ChoiceValues == null ? null : new ChoiceTable(m_oField.ChoiceValues); }
        }

        public object MqField
        {
            get { return m_oField; }
        }
    }

    public class FieldCollection
    {
        private readonly CMqFieldCollection m_oFields;

        public FieldCollection(CMqFieldCollection oFields)
        {
            m_oFields = oFields;
        }

        /// <summary>
        /// The field of that global ID, null when there is none.
        /// </summary>
        public Field GetField(string sGID)
        {
            CMqField oField = GetFieldByGID(sGID);
            return oField == null ? null : new Field(oField);
        }

        public CMqField GetFieldByGID(string sGID)
        {
            return m_oFields.FirstOrDefault(f => string.Equals(f.OriginalFieldCaption, sGID, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class VNFieldCollection
    {
        private readonly CMqFieldCollection m_oFields;

        public VNFieldCollection(CMqFieldCollection oFields)
        {
            m_oFields = oFields;
        }

        /// <summary>
        /// The first field on that column whose table has that relationship (any, for trtAny).
        /// </summary>
        public CMqField GetField(string sColumn, TableRelationshipType eRelationship)
        {
            return m_oFields.FirstOrDefault(f => string.Equals(f.FieldName, sColumn, StringComparison.OrdinalIgnoreCase) &&
                                                 (eRelationship == TableRelationshipType.trtAny || f.RelationshipType == (int)eRelationship));
        }
    }

    /// <summary>
    /// The choices of a choice field: a table of nID and tName.
    /// </summary>
    public class ChoiceTable
    {
        public const int ID_NotFound = -1;
        private readonly DataTable m_oChoices;

        public ChoiceTable(object oChoiceValues)
        {
            m_oChoices = (DataTable)oChoiceValues;
        }

        public string Name
        {
            get { return m_oChoices.TableName; }
        }

        public int GetID(string sName)
        {
            DataRow oRow = m_oChoices.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals((string)r["tName"], sName, StringComparison.OrdinalIgnoreCase));
            return oRow == null ? ID_NotFound : (int)oRow["nID"];
        }

        /// <summary>
        /// The name of the choice, "" when there is none of that ID.
        /// </summary>
        public string GetName(int iID)
        {
            DataRow oRow = m_oChoices.Rows.Cast<DataRow>().FirstOrDefault(r => (int)r["nID"] == iID);
            return oRow == null ? "" : (string)oRow["tName"];
        }
    }
}
