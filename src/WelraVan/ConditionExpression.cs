/*
 * Implements IMqCondExpression as an in-memory condition: a field, an operator and a value,
 * joining text before and after, tree links (level, parent, child, brother), a row order and type
 * codes. All of these sit in private fields behind pass-through properties. Fill and Load populate
 * it from a DataRow, while Copy and CopyTo move all fourteen properties between IMqCondExpression
 * instances. Clone duplicates the object, CloneToMqExpr builds a CMqExpression through CopyTo, and
 * Print formats the condition as text.
 */
using System;
using System.Data;
using MqDBTools404;
using MqCenInt;
using MqSQL10;
using MqUtilsNET;
using MqCenUtilsNET;
namespace WelraVan
{
	public class ConditionExpression : IMqCondExpression
	{
		public ConditionExpression()
		{
		}

		/// <summary>
		/// String fields start empty rather than null, so Print and concatenation work on a fresh
		/// instance; integer fields start at zero.
		/// </summary>
		private string m_sOperator = "";
		private string m_sField = "";
		private int m_iFieldID;
		private string m_sValue = "";
		private string m_sPreAndOr = "";
		private string m_sAndOr = "";
		
		private int m_iLevel;
		private int m_iParent;
		private int m_iChild;
		private int m_iBrother;
		
		private int m_iRow;
		private int m_iFieldType;
		private int m_iValueType;
		private int m_iOperatorType;

		public static readonly string AND_JOIN = "AND";
		/// <summary>
		/// Column names that LoadFromDataset reads from a condition row; only the value-type column
		/// may be absent.
		/// </summary>
		private const string FIELD_NAME = "tName";
		private const string FIELD_TEST = "tTest";
		private const string FIELD_VALUE = "tValue";
		private const string FIELD_ANDOR = "tAndOr";
		private const string FIELD_LEVEL = "nLevel";
		private const string FIELD_PARENT = "nParent";
		private const string FIELD_CHILD = "nChild";
		private const string FIELD_BROTHER = "nBrother";	
		private const string FIELD_ROW = "nRow";
		private const string FIELD_FIELD_ID = "nDtsFieldID";
		private const string FIELD_VALUE_TYPE = "nValueType";

		public string AndOr
		{
			get {return m_sAndOr;}
			set {m_sAndOr = value;}
		}

		public int Brother
		{
			get {return m_iBrother;}
			set {m_iBrother = value;}
		}

		public int Child
		{
			get {return m_iChild;}
			set {m_iChild = value;}
		}

		#region IMqCondExpression Members

		/// <summary>
		/// Overwrites every property with the source's values and returns true. A null source
		/// throws on the first read, before any property is set.
		/// </summary>
		public bool Copy(IMqCondExpression oCopyFromCondExpr)
		{
			AndOr = oCopyFromCondExpr.AndOr;
			Brother = oCopyFromCondExpr.Brother;
			Child = oCopyFromCondExpr.Child;
			Field = oCopyFromCondExpr.Field;
			FieldID = oCopyFromCondExpr.FieldID;
			FieldType = oCopyFromCondExpr.FieldType;
			Level = oCopyFromCondExpr.Level;
			Operator = oCopyFromCondExpr.Operator;
			OperatorType = oCopyFromCondExpr.OperatorType;
			Parent = oCopyFromCondExpr.Parent;
			PreAndOr = oCopyFromCondExpr.PreAndOr;
			Row = oCopyFromCondExpr.Row;
			Value = oCopyFromCondExpr.Value;
			ValueType = oCopyFromCondExpr.ValueType;
			return true;
		}

		/// <summary>
		/// The reverse of Copy: it pushes all fourteen properties into the target through the
		/// target's setters.
		/// </summary>
		public bool CopyTo(IMqCondExpression oCopyToCondExpr)
		{
			oCopyToCondExpr.AndOr = AndOr;
			oCopyToCondExpr.Brother = Brother;
			oCopyToCondExpr.Child = Child;
			oCopyToCondExpr.Field = Field;
			oCopyToCondExpr.FieldID = FieldID;
			oCopyToCondExpr.FieldType = FieldType;
			oCopyToCondExpr.Level = Level;
			oCopyToCondExpr.Operator = Operator;
			oCopyToCondExpr.OperatorType = OperatorType;
			oCopyToCondExpr.Parent = Parent;
			oCopyToCondExpr.PreAndOr = PreAndOr;
			oCopyToCondExpr.Row = Row;
			oCopyToCondExpr.Value = Value;
			oCopyToCondExpr.ValueType = ValueType;
			return true;
		}

		public string Field
		{
			get {return m_sField;}
			set {m_sField = value;}
		}

		public int FieldID
		{
			get {return m_iFieldID;}
			set {m_iFieldID = value;}
		}

		public int FieldType
		{
			get {return m_iFieldType;}
			set {m_iFieldType = value;}
		}

		public int Level
		{
			get {return m_iLevel;}
			set {m_iLevel = value;}
		}

		public string Operator
		{
			get {return m_sOperator;}
			set {m_sOperator = value;}
		}

		public int OperatorType
		{
			get {return m_iOperatorType;}
			set {m_iOperatorType = value;}
		}

		public int Parent
		{
			get {return m_iParent;}
			set {m_iParent = value;}
		}

		public string PreAndOr
		{
			get {return m_sPreAndOr;}
			set {m_sPreAndOr = value;}
		}

		public int Row
		{
			get {return m_iRow;}
			set {m_iRow = value;}
		}

		public string Value
		{
			get {return m_sValue;}
			set {m_sValue = value;}
		}

		public int ValueType
		{
			get {return m_iValueType;}
			set {m_iValueType = value;}
		}

		#endregion

		/// <summary>
		/// MemberwiseClone copies every field, and since the fields are all ints and immutable
		/// strings, the clone shares nothing mutable with this instance.
		/// </summary>
		public IMqCondExpression Clone()
		{
			return (IMqCondExpression) this.MemberwiseClone();	
		}

		/// <summary>
		/// The argument must be a DataRow. Any other type throws InvalidCastException here, outside
		/// LoadFromDataset's catch, while null passes the cast and makes the load return false.
		/// </summary>
		public bool Fill(object CondExpDatarow)
		{
			return this.LoadFromDataset((DataRow) CondExpDatarow);
		}

		/// <summary>
		/// Identical to Fill; both go through LoadFromDataset.
		/// </summary>
		public bool Load(object CondExpDatarow)
		{
			return this.LoadFromDataset((DataRow) CondExpDatarow);
		}
		
		private bool LoadFromDataset(DataRow rowCondExp)
		{
			bool bolRet = false;
			try
			{
				// A missing required column throws inside this block, so the error is logged and
				// false is returned, but fields assigned before it keep their new values.
				// PreAndOr, FieldType and OperatorType are never read from the row.
				if (rowCondExp != null)
				{
					m_sField = MqCenUtilsNET.MqCenUtils.IfNull(rowCondExp[FIELD_NAME]);
					m_sOperator = MqCenUtilsNET.MqCenUtils.IfNull(rowCondExp[FIELD_TEST]);
					m_sValue = MqCenUtilsNET.MqCenUtils.IfNull(rowCondExp[FIELD_VALUE]);
					m_sAndOr = MqCenUtilsNET.MqCenUtils.IfNull(rowCondExp[FIELD_ANDOR]);
                    m_iLevel = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_LEVEL]);
                    m_iChild = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_CHILD]);
                    m_iParent = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_PARENT]);
                    m_iBrother = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_BROTHER]);
                    m_iRow = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_ROW]);
                    m_iFieldID = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_FIELD_ID]);
					// Value type is read only when the table has that column; otherwise the
					// previous ValueType is kept.
					if (rowCondExp.Table.Columns.Contains(FIELD_VALUE_TYPE))
					{
                        m_iValueType = MqCenUtilsNET.MqCenUtils.IfNullL(rowCondExp[FIELD_VALUE_TYPE]);
					}				
					bolRet = true;
				}
			}
			catch(Exception ex)
			{
				MqEventLog.LogError(ex);
			}
			return bolRet;
		}
		
		/// <summary>
		/// Field, Operator and Value are joined with no separators. For example, Row 3, PreAndOr
		/// "(", Field "Age", Operator "&gt;", Value "5", AndOr "AND", Level 1 and Brother 4 give
		/// "3:(Age&gt;5 AND", then a newline, a tab and " Level:1, Parent:0 Child:0, Brother:4".
		/// </summary>
		public string Print()
		{
			return Row + ":" + PreAndOr + Field + Operator + Value + " " + AndOr +"\n\t Level:" +Level+", Parent:" + Parent + " Child:" +Child+", Brother:" +Brother;
		}

		public CMqExpression CloneToMqExpr()
		{
			CMqExpression oCondExpr = new CMqExpression();
			this.CopyTo((IMqCondExpression)oCondExpr);
			return oCondExpr;
		}
	}
}
