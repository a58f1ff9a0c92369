/*
 * Turns a query ID into SQL text and runs it against the project's data. Non-negative IDs are
 * built with the MqSQL10 engine. There, the stored query's conditions plus the requested fields
 * give FROM, the requested fields give SELECT, and the conditions give WHERE. QueryStyle then
 * reshapes SELECT and may add GROUP BY. Negative IDs are read from CustomQueries.xml in the
 * project's SQL dialect. GetQueryDataSet always adds the show-in-summary filter and executes on
 * the project's dat store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using ADODB;
using MqCenX20;



namespace WelraVan
{
	public class MqQueryEngine
	{
        private MqCensusSessionCore    _mqCensusCoreSession;
        private VNProject              m_oVNProject;

        public MqQueryEngine(MqCensusSessionCore mqCensusCoreSession, VNProject oVNProject)
        {
            _mqCensusCoreSession    = mqCensusCoreSession;
            m_oVNProject            = oVNProject;
        }

        /// <summary>
        /// FieldCount appends a COUNT of the selected field and Total replaces the list with
        /// COUNT(*). FlatData or any other style passes the text through unchanged.
        /// </summary>
        public static string GetSelectClause(string SelectStatement, QueryStyle queryStyle)
        {
            string selectStatement;

            switch (queryStyle)
            {
                case QueryStyle.FieldCount:
                    selectStatement = CreateCountSelectClause(SelectStatement);
                    break;

                case QueryStyle.FlatData:
                    selectStatement = SelectStatement;
                    break;

                case QueryStyle.Total:
                    selectStatement = "COUNT(*)";
                    break;

                default:
                    selectStatement = SelectStatement;
                    break;

            }
            return selectStatement;
        }

        /// <summary>
        /// Groups by the same expression CreateCountSelectClause counts; "[tblDts].tStatus AS
        /// Status" yields "\r\nGROUP BY [tblDts].tStatus".
        /// </summary>
        public static String GetGroupByClause(string selectStatement)
        {
            String endOfLine = "\r\n";

            // remove end of lines
            string oneLineSelectStatement = selectStatement.Replace(endOfLine, "");

            // get the field to count from the SELECT clause
            string countField = GetFieldFromStatement(oneLineSelectStatement);

            string groupByClause = endOfLine + "GROUP BY " + countField;
            return groupByClause;
        }

        /// <summary>
        /// Example: "[tblDts].tStatus AS Status" becomes "\r\n[tblDts].tStatus AS Status
        /// ,COUNT([tblDts].tStatus)", which keeps the column and adds its count.
        /// </summary>
        private static string CreateCountSelectClause(string selectStatement)
        {
            String endOfLine = "\r\n";

            // remove end of lines
            string oneLineSelectStatement = selectStatement.Replace(endOfLine, "");

            // get the field to count from the SELECT clause
            string countField = GetFieldFromStatement(oneLineSelectStatement);

            // Now add the new field to count
            string fieldCountSelectClause = endOfLine + oneLineSelectStatement + " ," + "COUNT(" + countField + ")";
            return fieldCountSelectClause;
        }

        /// <summary>
        /// Takes the trimmed text before the last case-sensitive "AS". Text with no "AS" makes
        /// LastIndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetFieldFromStatement(string sSelectStatement)
        {
            int selectCLauseLastASPosition                  = sSelectStatement.LastIndexOf("AS");
            string fieldToCountFromSelectClause             = sSelectStatement.Substring(0, selectCLauseLastASPosition).Trim();
            return fieldToCountFromSelectClause;
        }
		public string GetCustomQuerySQL(int QueryID)
		{
		    var queryString = QueryID.ToString();
            // The path is resolved through the current HTTP request, so this needs a live
            // HttpContext.
            XElement srcTree = XElement.Load(HttpContext.Current.Server.MapPath("CustomQueries.xml"));
		    // JetSQL is used for every provider other than SQL Server.
		    string providerType = "JetSQL";
		    if (m_oVNProject.GetDataProvider() == MqDBTools404.cenProviderType.cenSQLServerDataStore)
		    {
                providerType = "SQLServerSQL";
            }
		    else if (m_oVNProject.GetDataProvider() == MqDBTools404.cenProviderType.cenJetDataStore)
		    {
		        providerType = "JetSQL";
		    }
		    
            // The ID is compared as text, so -2 matches an ID element of "-2". FirstOrDefault
            // gives null when no Query element matches.
            IEnumerable<string> querySQL =
            from query in srcTree.Elements("Query")
                    where query.Element("ID").Value == queryString
            select query.Element(providerType).Value;
            return querySQL.FirstOrDefault();
		}

		public string GetQuerySQL(int iQueryID, int[] FieldIDs, QueryStyle queryStyle, bool ShowInSummaryFilter)
		{
			string			sSQL = "";

			if (iQueryID >= 0)
			{
				var oQuery = new VNQuery();
				oQuery.m_dbDef = m_oVNProject.GetDataStore(VNProject.DataStoreType.cenDef);
				oQuery.ID = iQueryID;

				var oSQLEngine = new MqSQL10.CMqSQLEngine();
				oSQLEngine.Initialize(
                    m_oVNProject.DataStores,
                    m_oVNProject.MqProject.Fields,
                    m_oVNProject.GetDataProvider(),
                    m_oVNProject.MqProject.Macros);

				var oFldMgr			= new Mqsysutils40.CMqArrayMgr();
				// FROM must cover both the selected fields and the fields of type 3 in the query's
				// conditions. Reading Expressions loads those conditions from the def store set
				// just above.
				var oCondFlds		= oFldMgr.Concatenate(FieldIDs, ((MqCenInt.IMqCondExpressionCol)oQuery.Expressions).GetFieldsOfType(3));
                
				var oMqSQLStatement	= new MqSQL10.CMqSQLStatement();
				oMqSQLStatement.FromClause = oSQLEngine.GetFrom(oCondFlds);

				// GetSelect takes its field list by reference as object, hence the object
				// variable.
				object fldsColl = FieldIDs;
                string sSelect = oSQLEngine.GetSelect(ref fldsColl);
                oMqSQLStatement.SelectClause = GetSelectClause(sSelect, queryStyle);

                object oExpressions = oQuery.Expressions;
                int iWhereOptions = 0;
                Recordset oWhereRecordset = null;
                // iWhereOptions and oWhereRecordset go in by reference, and their values
                // afterwards are not used here.
                oMqSQLStatement.WhereClause = oSQLEngine.GetWhere(ref oExpressions, ref iWhereOptions, ref oWhereRecordset);

				if (ShowInSummaryFilter)
				{
				    // Filters on the summary flag of the main table: tblUser for Users-template
				    // projects and tblDts otherwise. It becomes the whole WHERE when the engine
				    // gave none; otherwise it is joined with And.
				    String showInSummaryFilterStatement = "[tblDts].tShowInSummary = '-1'";
				    if (_mqCensusCoreSession.CurrentProject.MqProject.TemplateID == (int)ProjTemplate.Users)
				    {
                        showInSummaryFilterStatement = "[tblUser].tShowInSummary = '-1'";
				    }

                    if (String.IsNullOrWhiteSpace(oMqSQLStatement.WhereClause) )
                    {
                        oMqSQLStatement.WhereClause += showInSummaryFilterStatement;
                    }
					else
                    {
                        oMqSQLStatement.WhereClause += " And " + showInSummaryFilterStatement;
                    }
				}

				sSQL	=	oMqSQLStatement.GetSQL();

                // GROUP BY is built from the raw select text, not the count-augmented clause, and
                // is appended after GetSQL so it follows WHERE.
                if (queryStyle == QueryStyle.FieldCount)
                {
                    sSQL += GetGroupByClause(sSelect);
                }
			}
			else  // Custom query
			{
				sSQL	=	GetCustomQuerySQL(iQueryID);				
			}
	
			return sSQL;
		}

        public DataSet GetQueryDataSet(int QueryID, int[] FieldIDs, QueryStyle queryStyle)
		{
			string sSQL		=	GetQuerySQL(QueryID, FieldIDs, queryStyle, true);
			return m_oVNProject.ExecuteQuery(sSQL);
		}
	}
}
