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

    public class CMqExpressionCol : IMqCondExpressionCol
    {
        private const string ISSUE = "Stored queries, the query list and view conditions (jobs 13, 14, 15)";

        public bool AddExternal(IMqCondExpression objCondExpression)
        {
            throw new NotImplementedException(ISSUE);
        }

        public IMqCondExpression this[int lngKey]
        {
            get { throw new NotImplementedException(ISSUE); }
        }

        public int Count
        {
            get { throw new NotImplementedException(ISSUE); }
        }

        public object Keys()
        {
            throw new NotImplementedException(ISSUE);
        }

        public void set_Key(int lngKey, int value)
        {
            throw new NotImplementedException(ISSUE);
        }

        public object GetFieldsOfType(int lngFieldType)
        {
            throw new NotImplementedException(ISSUE);
        }

        public void AppendExternalCol(IMqCondExpressionCol objCondExpressionCol, ref string strLinkingAndOr)
        {
            throw new NotImplementedException(ISSUE);
        }

        public bool Exists(int lngKey)
        {
            throw new NotImplementedException(ISSUE);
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

    public class CMqSQLEngine
    {
        private const string ISSUE = "Stored queries, the query list and view conditions (jobs 13, 14, 15)";

        public void Initialize(CMqDataStoreCollection objDataStores, CMqFieldCollection objFields, cenProviderType enmProviderType, CMqMacroCollection objMacros)
        {
            throw new NotImplementedException(ISSUE);
        }

        public string GetSelect(ref object varFieldIDs)
        {
            throw new NotImplementedException(ISSUE);
        }

        public string GetFrom(object varFieldIDs)
        {
            throw new NotImplementedException(ISSUE);
        }

        public string GetWhere(ref object objExpressions, ref int lngOptions, ref ADODB.Recordset recRevisionHistory)
        {
            throw new NotImplementedException(ISSUE);
        }

        public string GetOrderBy(object varOrderByExpressions)
        {
            throw new NotImplementedException(ISSUE);
        }
    }

    /// <summary>
    /// The fields of a SQL statement's columns.
    /// </summary>
    public class CMqSQLFieldCol
    {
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
    /// The macros of a project.
    /// </summary>
    public class CMqMacroCollection
    {
    }
}
