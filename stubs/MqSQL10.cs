// Stand-in for the maker's MqSQL10 COM component (the Census SQL engine): condition expressions
// and their collection, SQL statements, the engine that builds their clauses from project fields,
// order-by expressions and macros.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MqCenInt;
using MqDBTools404;

namespace MqSQL10
{
    /// <summary>
    /// One condition of the form &lt;Field&gt; &lt;Operator&gt; &lt;Value&gt;, with its place in the
    /// parenthesis tree.
    /// </summary>
    public class CMqExpression : IMqCondExpression
    {
        public string Field { get; set; }
        public string Operator { get; set; }
        public string Value { get; set; }
        public string AndOr { get; set; }
        public string PreAndOr { get; set; }
        public int FieldType { get; set; }
        public int ValueType { get; set; }
        public int OperatorType { get; set; }
        public int Level { get; set; }
        public int Parent { get; set; }
        public int Child { get; set; }
        public int Brother { get; set; }
        public int Row { get; set; }
        public int FieldID { get; set; }

        public IMqCondExpression Clone()
        {
            return (IMqCondExpression)MemberwiseClone();
        }

        public bool Copy(IMqCondExpression objSourceCondExpression)
        {
            Field = objSourceCondExpression.Field;
            Operator = objSourceCondExpression.Operator;
            Value = objSourceCondExpression.Value;
            AndOr = objSourceCondExpression.AndOr;
            PreAndOr = objSourceCondExpression.PreAndOr;
            FieldType = objSourceCondExpression.FieldType;
            ValueType = objSourceCondExpression.ValueType;
            OperatorType = objSourceCondExpression.OperatorType;
            Level = objSourceCondExpression.Level;
            Parent = objSourceCondExpression.Parent;
            Child = objSourceCondExpression.Child;
            Brother = objSourceCondExpression.Brother;
            Row = objSourceCondExpression.Row;
            FieldID = objSourceCondExpression.FieldID;
            return true;
        }

        public bool Fill(object objExprDefinition)
        {
            return Copy((IMqCondExpression)objExprDefinition);
        }

        public bool Load(object objExprDefinition)
        {
            return Copy((IMqCondExpression)objExprDefinition);
        }
    }

    /// <summary>
    /// Conditions keyed by their Row number, in the order of the keys.
    /// </summary>
    public class CMqExpressionCol : IMqCondExpressionCol
    {
        private readonly SortedDictionary<int, IMqCondExpression> m_oItems = new SortedDictionary<int, IMqCondExpression>();

        /// <summary>
        /// Adds the condition under its Row; false when that Row is taken.
        /// </summary>
        public bool AddExternal(IMqCondExpression objCondExpression)
        {
            if (m_oItems.ContainsKey(objCondExpression.Row))
            {
                return false;
            }
            m_oItems.Add(objCondExpression.Row, objCondExpression);
            return true;
        }

        public IMqCondExpression this[int lngKey]
        {
            get { return m_oItems[lngKey]; }
        }

        public int Count
        {
            get { return m_oItems.Count; }
        }

        public object Keys()
        {
            return m_oItems.Keys.ToArray();
        }

        public void set_Key(int lngKey, int value)
        {
            IMqCondExpression oExpression = m_oItems[lngKey];
            m_oItems.Remove(lngKey);
            m_oItems.Add(value, oExpression);
        }

        public bool Exists(int lngKey)
        {
            return m_oItems.ContainsKey(lngKey);
        }

        /// <summary>
        /// The IDs of the project fields of the conditions whose FieldType is lngFieldType; a condition
        /// that carries no field type (0, as those loaded from stored queries) counts as any type.
        /// </summary>
        public object GetFieldsOfType(int lngFieldType)
        {
            return m_oItems.Values.Where(e => (e.FieldType == lngFieldType || e.FieldType == 0) && e.FieldID > 0).Select(e => e.FieldID).Distinct().ToArray();
        }

        /// <summary>
        /// Appends copies of the other collection's conditions after the last one, joined to it by
        /// strLinkingAndOr, as one bracketed group: one level deeper, the first opening the group. The
        /// conditions already held become one group as well, so that the result reads (held) AND (appended).
        /// </summary>
        public void AppendExternalCol(IMqCondExpressionCol objCondExpressionCol, ref string strLinkingAndOr)
        {
            int[] aKeys = (int[])objCondExpressionCol.Keys();
            if (aKeys.Length == 0)
            {
                return;
            }
            int iOffset = (m_oItems.Count == 0 ? 0 : m_oItems.Keys.Max()) - aKeys.Min() + 1;
            if (m_oItems.Count > 0)
            {
                m_oItems[m_oItems.Keys.Max()].AndOr = strLinkingAndOr;
            }
            foreach (IMqCondExpression oHeld in m_oItems.Values)
            {
                oHeld.Level += 1;
            }
            foreach (int iKey in aKeys)
            {
                IMqCondExpression oExpression = objCondExpressionCol[iKey].Clone();
                oExpression.Row += iOffset;
                oExpression.Parent += oExpression.Parent > 0 ? iOffset : 0;
                oExpression.Brother += oExpression.Brother > 0 ? iOffset : 0;
                oExpression.Level += 1;
                if (iKey == aKeys[0])
                {
                    oExpression.PreAndOr = strLinkingAndOr;
                }
                m_oItems.Add(oExpression.Row, oExpression);
            }
        }
    }

    public class CMqSQLStatement : IMqSQLStatement
    {
        public string SelectClause { get; set; }
        public string FromClause { get; set; }
        public string WhereClause { get; set; }
        public string OrderByClause { get; set; }

        /// <summary>
        /// The clauses as one statement; an empty WHERE or ORDER BY is left out.
        /// </summary>
        public string GetSQL()
        {
            return "SELECT " + SelectClause + "\r\nFROM " + FromClause +
                   (string.IsNullOrWhiteSpace(WhereClause) ? "" : "\r\nWHERE " + WhereClause) +
                   (string.IsNullOrWhiteSpace(OrderByClause) ? "" : "\r\nORDER BY " + OrderByClause);
        }
    }

    /// <summary>
    /// Builds the clauses of a project's SQL from field IDs and conditions. A field is written
    /// [table].[column]; a table other than the main one (the table of the fields with relationship
    /// 1) is joined on its nParentID.
    /// </summary>
    public class CMqSQLEngine
    {
        private const int RELATIONSHIP_MAIN_TABLE = 1;
        private CMqFieldCollection m_oFields;
        private CMqMacroCollection m_oMacros;

        public void Initialize(CMqDataStoreCollection objDataStores, CMqFieldCollection objFields, cenProviderType enmProviderType, CMqMacroCollection objMacros)
        {
            m_oFields = objFields;
            m_oMacros = objMacros;
        }

        /// <summary>
        /// "[table].[column] AS [global ID]" for each field, joined with ", ".
        /// </summary>
        public string GetSelect(ref object varFieldIDs)
        {
            return string.Join(", ", FieldsOf(varFieldIDs).Select(f => Column(f) + " AS [" + f.OriginalFieldCaption + "]"));
        }

        /// <summary>
        /// The main table, with the other tables of the fields joined to it.
        /// </summary>
        public string GetFrom(object varFieldIDs)
        {
            string sMain = m_oFields.First(f => f.RelationshipType == RELATIONSHIP_MAIN_TABLE).TableName;
            string sFrom = "[" + sMain + "]";
            foreach (string sTable in FieldsOf(varFieldIDs).Select(f => f.TableName).Distinct().Where(t => t != sMain))
            {
                sFrom += " LEFT JOIN [" + sTable + "] ON [" + sTable + "].[nParentID] = [" + sMain + "].[nID]";
            }
            return sFrom;
        }

        /// <summary>
        /// The conditions in the order of their rows, each joined to the next by its AndOr. A
        /// condition one level deeper than the one before opens a parenthesis, and one that has a
        /// PreAndOr opens a new group of its level; a value in macro form is expanded. The whole is one
        /// expression in parentheses, so that a caller's AND applies to all of it.
        /// </summary>
        public string GetWhere(ref object objExpressions, ref int lngOptions, ref ADODB.Recordset recRevisionHistory)
        {
            IMqCondExpressionCol oExpressions = (IMqCondExpressionCol)objExpressions;
            string sWhere = "";
            string sAndOr = "";
            int iOpen = 0;
            foreach (int iKey in (int[])oExpressions.Keys())
            {
                IMqCondExpression oExpression = oExpressions[iKey];
                int iKeep = string.IsNullOrEmpty(oExpression.PreAndOr) ? oExpression.Level : Math.Max(oExpression.Level - 1, 0);
                if (iOpen > iKeep)
                {
                    sWhere += new string(')', iOpen - iKeep);
                    iOpen = iKeep;
                }
                sWhere += sWhere == "" ? "" : " " + sAndOr + " ";
                if (oExpression.Level > iOpen)
                {
                    sWhere += new string('(', oExpression.Level - iOpen);
                    iOpen = oExpression.Level;
                }
                CMqField oField = m_oFields.GetFieldByID(oExpression.FieldID);
                sWhere += (oField == null ? oExpression.Field : Column(oField)) + " " + oExpression.Operator + " " + m_oMacros.Expand(oExpression.Value);
                sAndOr = string.IsNullOrEmpty(oExpression.AndOr) ? "AND" : oExpression.AndOr;
            }
            return sWhere == "" ? "" : "(" + sWhere + new string(')', iOpen) + ")";
        }

        /// <summary>
        /// "[table].[column] criteria" for each CMqOrderByExpression, joined with ", ".
        /// </summary>
        public string GetOrderBy(object varOrderByExpressions)
        {
            return string.Join(", ", ((Array)varOrderByExpressions).Cast<CMqOrderByExpression>()
                .Select(o => (Column(m_oFields.GetFieldByID(int.Parse(o.SortingColumn))) + " " + o.Criteria).Trim()));
        }

        private IEnumerable<CMqField> FieldsOf(object varFieldIDs)
        {
            return ((Array)varFieldIDs).Cast<object>().Select(id => m_oFields.GetFieldByID(Convert.ToInt32(id)));
        }

        private static string Column(CMqField oField)
        {
            return "[" + oField.TableName + "].[" + oField.FieldName + "]";
        }
    }

    /// <summary>
    /// The fields of a SQL statement's columns, each column named after the field's global ID.
    /// </summary>
    public class CMqSQLFieldCol : IEnumerable<CMqField>
    {
        private readonly List<CMqField> m_lstFields = new List<CMqField>();

        public void Add(CMqField objField)
        {
            m_lstFields.Add(objField);
        }

        /// <summary>
        /// The field of that global ID, null when the statement has none.
        /// </summary>
        public CMqField GetFieldByGID(string strGlobalID)
        {
            return m_lstFields.FirstOrDefault(f => string.Equals(f.OriginalFieldCaption, strGlobalID, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<CMqField> GetEnumerator()
        {
            return m_lstFields.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CMqOrderByExpression
    {
        /// <summary>
        /// The ID of the field to sort on.
        /// </summary>
        public string SortingColumn { get; set; }

        /// <summary>
        /// "DESC " or "".
        /// </summary>
        public string Criteria { get; set; }
    }

    /// <summary>
    /// A macro that the engine expands; BuiltInMacro is one.
    /// </summary>
    public interface CMqMacro : _CMqMacro
    {
    }

    /// <summary>
    /// The macros of a project that the engine expands in condition values. The stand-in knows the
    /// engine's accessible-context macros (&lt;Is Accessible Location&gt;, ...Department&gt;,
    /// ...Organization&gt;), each the signed-in user's Accessible_To value in the Users store.
    /// </summary>
    public class CMqMacroCollection
    {
        private readonly MqCenX20._IMqCenApp m_oApp;

        internal CMqMacroCollection(MqCenX20._IMqCenApp oApp)
        {
            m_oApp = oApp;
        }

        /// <summary>
        /// The value with its macro expanded; a value that is no macro of the collection as it is.
        /// </summary>
        internal string Expand(string sValue)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(sValue ?? "", "^<Is Accessible (Location|Department|Organization)>$"))
            {
                return sValue;
            }
            cenDSConnectionReturnEnum eOpen = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
            using (Mono.Data.Sqlite.SqliteCommand oCmd = m_oApp.DataStores.GetDataStoreByType(16).GetConnection(ref eOpen)
                       .CreateCommand("SELECT [Accessible_To] FROM [tblUser] WHERE [tUserName] = @p0", m_oApp.User))
            {
                return MqUtilsNET.VNString.SurroundSingleQuote(MqCenUtilsNET.MqCenUtils.IfNull(oCmd.ExecuteScalar()));
            }
        }
    }
}
