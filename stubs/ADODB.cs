// Stand-in for ADO (msado15.dll), a COM component not available here: a connection and recordsets
// over SQLite (Mono.Data.Sqlite). A recordset opened on one table can add and change its rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ADODB
{
    public enum CursorTypeEnum
    {
        adOpenUnspecified = -1,
        adOpenStatic = 3
    }

    public enum LockTypeEnum
    {
        adLockUnspecified = -1,
        adLockOptimistic = 3
    }

    public class Connection
    {
        private SqliteConnection m_oConnection;

        /// <summary>
        /// The store whose sibling stores a three-part name "[Db].[dbo].[Table]" reaches; null for a
        /// connection opened from a connection string alone.
        /// </summary>
        internal MqDBTools404.CMqDataStore DataStore { get; set; }

        public string ConnectionString { get; set; }

        /// <summary>
        /// Opening an open connection does nothing in this stub, while ADO raises an error.
        /// </summary>
        public void Open()
        {
            if (m_oConnection == null)
            {
                m_oConnection = new SqliteConnection(ConnectionString);
                m_oConnection.Open();
            }
        }

        /// <summary>
        /// Closing a closed connection does nothing here, while ADO raises an error.
        /// </summary>
        public void Close()
        {
            if (m_oConnection != null)
            {
                m_oConnection.Dispose();
                m_oConnection = null;
            }
        }

        public _Recordset Execute(string CommandText, out object RecordsAffected, int Options = -1)
        {
            Recordset oRS = new Recordset();
            RecordsAffected = oRS.Fill(this, CommandText);
            return oRS;
        }

        /// <summary>
        /// A command for the SQL as it is written for SQL Server: "SELECT TOP n" becomes a LIMIT, and
        /// "[Db].[dbo].[Table]" the table of the attached store named Db. aValues bind @p0, @p1, ...
        /// </summary>
        internal SqliteCommand CreateCommand(string sSQL, params object[] aValues)
        {
            Open();
            Match oTop = Regex.Match(sSQL, @"^\s*SELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (oTop.Success)
            {
                sSQL = "SELECT " + sSQL.Substring(oTop.Length).TrimEnd().TrimEnd(';') + " LIMIT " + oTop.Groups[1].Value;
            }
            sSQL = Regex.Replace(sSQL, @"\[([^\]]+)\]\.\[dbo\]\.", oDb =>
            {
                Attach(oDb.Groups[1].Value);
                return "[" + oDb.Groups[1].Value + "].";
            }, RegexOptions.IgnoreCase);

            SqliteCommand oCmd = m_oConnection.CreateCommand();
            oCmd.CommandText = sSQL;
            for (int i = 0; i < aValues.Length; i++)
            {
                oCmd.Parameters.AddWithValue("@p" + i, aValues[i] ?? DBNull.Value);
            }
            return oCmd;
        }

        private void Attach(string sDatabaseName)
        {
            using (SqliteCommand oCheck = m_oConnection.CreateCommand())
            {
                oCheck.CommandText = "PRAGMA database_list";
                using (IDataReader oReader = oCheck.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        if (string.Equals(oReader.GetString(1), sDatabaseName, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                    }
                }
            }
            MqDBTools404.CMqDataStore oStore = DataStore == null ? null : DataStore.Siblings.GetDataStoreByName(sDatabaseName);
            if (oStore == null)
            {
                throw new InvalidOperationException("No data store named " + sDatabaseName);
            }
            using (SqliteCommand oAttach = m_oConnection.CreateCommand())
            {
                oAttach.CommandText = "ATTACH DATABASE @file AS [" + sDatabaseName + "]";
                oAttach.Parameters.AddWithValue("@file", oStore.FilePath);
                oAttach.ExecuteNonQuery();
            }
        }
    }

    public interface _Recordset
    {
        bool EOF { get; }
        Fields Fields { get; }
        void MoveNext();
        void Close();
    }

    /// <summary>
    /// The rows are read when the recordset opens. Update writes the added row, or the changed
    /// current row, back to the table named after FROM.
    /// </summary>
    public class Recordset : _Recordset
    {
        private Connection m_oConnection;
        private string m_sTable;
        private DataTable m_oTable = new DataTable();
        private int m_iPosition;
        private DataRow m_oNewRow;
        private Dictionary<string, object> m_oOriginal;

        public CursorTypeEnum CursorType { get; set; }
        public LockTypeEnum LockType { get; set; }

        /// <summary>
        /// The cursor and lock types are ignored here. Rows can always be changed, while ADO's
        /// default forward-only, read-only recordset refuses edits.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified,
                         LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, int Options = -1)
        {
            Fill((Connection)ActiveConnection, Source.ToString());
        }

        /// <summary>
        /// Reads the rows of the query; aValues bind @p0, @p1, ...
        /// </summary>
        internal int Fill(Connection oConnection, string sSQL, params object[] aValues)
        {
            m_oConnection = oConnection;
            Match oFrom = Regex.Match(sSQL, @"\bFROM\s+\[?(\w+)\]?", RegexOptions.IgnoreCase);
            m_sTable = oFrom.Success ? oFrom.Groups[1].Value : null;
            m_oTable = new DataTable();
            m_iPosition = 0;
            using (SqliteCommand oCmd = oConnection.CreateCommand(sSQL, aValues))
            using (IDataReader oReader = oCmd.ExecuteReader())
            {
                if (oReader.FieldCount > 0)
                {
                    m_oTable.Load(oReader);
                }
                return oReader.RecordsAffected;
            }
        }

        public bool EOF
        {
            get { return m_oNewRow == null && m_iPosition >= m_oTable.Rows.Count; }
        }

        public Fields Fields
        {
            get { return new Fields(this); }
        }

        internal DataTable Table
        {
            get { return m_oTable; }
        }

        internal DataRow CurrentRow
        {
            get
            {
                if (m_oNewRow != null)
                {
                    return m_oNewRow;
                }
                if (EOF)
                {
                    throw new InvalidOperationException("Either BOF or EOF is True.");
                }
                return m_oTable.Rows[m_iPosition];
            }
        }

        internal void BeforeChange()
        {
            if (m_oNewRow == null && m_oOriginal == null)
            {
                DataRow oRow = CurrentRow;
                m_oOriginal = m_oTable.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => oRow[c]);
            }
        }

        /// <summary>
        /// There is no EOF check here. ADO raises an error when MoveNext is called with EOF already
        /// true.
        /// </summary>
        public void MoveNext()
        {
            m_iPosition++;
        }

        /// <summary>
        /// FieldList and Values are ignored in this stub, unlike ADO, which sets those fields on
        /// the new row.
        /// </summary>
        public void AddNew(object FieldList, object Values)
        {
            m_oNewRow = m_oTable.NewRow();
        }

        /// <summary>
        /// Fields and Values are ignored here, unlike ADO, which assigns them before saving. With
        /// no pending change this returns without doing anything.
        /// </summary>
        public void Update(object Fields, object Values)
        {
            List<string> lstColumns = new List<string>();
            List<object> lstValues = new List<object>();
            string sSQL;
            if (m_oNewRow != null)
            {
                foreach (DataColumn oCol in m_oTable.Columns)
                {
                    if (m_oNewRow[oCol] != DBNull.Value)
                    {
                        lstColumns.Add("[" + oCol.ColumnName + "]");
                        lstValues.Add(m_oNewRow[oCol]);
                    }
                }
                sSQL = "INSERT INTO [" + m_sTable + "] (" + string.Join(", ", lstColumns) + ") VALUES (" +
                       string.Join(", ", lstColumns.Select((c, i) => "@p" + i)) + ")";
                m_oTable.Rows.Add(m_oNewRow);
                m_iPosition = m_oTable.Rows.Count - 1;
                m_oNewRow = null;
            }
            else if (m_oOriginal != null)
            {
                DataRow oRow = CurrentRow;
                foreach (DataColumn oCol in m_oTable.Columns)
                {
                    lstColumns.Add("[" + oCol.ColumnName + "]=@p" + lstValues.Count);
                    lstValues.Add(oRow[oCol]);
                }
                List<string> lstWhere = new List<string>();
                foreach (KeyValuePair<string, object> oOld in m_oOriginal)
                {
                    lstWhere.Add("[" + oOld.Key + "] IS @p" + lstValues.Count);
                    lstValues.Add(oOld.Value);
                }
                sSQL = "UPDATE [" + m_sTable + "] SET " + string.Join(", ", lstColumns) + " WHERE " + string.Join(" AND ", lstWhere);
                m_oOriginal = null;
            }
            else
            {
                return;
            }
            using (SqliteCommand oCmd = m_oConnection.CreateCommand(sSQL, lstValues.ToArray()))
            {
                oCmd.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            m_oTable = new DataTable();
            m_oNewRow = null;
            m_oOriginal = null;
        }
    }

    public class Fields
    {
        private readonly Recordset m_oRecordset;

        internal Fields(Recordset oRecordset)
        {
            m_oRecordset = oRecordset;
        }

        /// <summary>
        /// A field by name or by 0-based position.
        /// </summary>
        public Field this[object Index]
        {
            get
            {
                DataColumn oCol = Index is int ? m_oRecordset.Table.Columns[(int)Index] : m_oRecordset.Table.Columns[Index.ToString()];
                if (oCol == null)
                {
                    throw new IndexOutOfRangeException("Item cannot be found in the collection: " + Index);
                }
                return new Field(m_oRecordset, oCol);
            }
        }
    }

    public class Field
    {
        private readonly Recordset m_oRecordset;
        private readonly DataColumn m_oColumn;

        internal Field(Recordset oRecordset, DataColumn oColumn)
        {
            m_oRecordset = oRecordset;
            m_oColumn = oColumn;
        }

        public object Value
        {
            get { return m_oRecordset.CurrentRow[m_oColumn]; }
            set
            {
                m_oRecordset.BeforeChange();
                m_oColumn.ReadOnly = false;
                m_oRecordset.CurrentRow[m_oColumn] = value ?? DBNull.Value;
            }
        }
    }
}
