/*
 * Builds the condition expression collection for a web view. It starts with the predefined base
 * query's conditions and ANDs on the show-in-summary user conditions; in mode 1 it also ANDs on
 * accessible-context conditions made from the location, department and organization fields. The
 * public entry methods first set m_oProject and the session context from the COM application, and
 * every private builder reads that shared state, so the builders may run only after it is set.
 * Errors are logged rather than thrown, and the methods return whatever collection they hold at
 * that point.
 */
using System;
using System.Linq;
using MqDBTools404;
using MqCenUtilsNET;
using MqCenX20;
using MqUtilsNET;
using MqCenInt;
using MqSQL10;
using System.Runtime.InteropServices;


namespace WelraVan
{
    [Guid("7ea712ad-0905-4732-8d27-6b866fc535d1")]
    public class WebViewBaseQuery : IWebViewBaseQuery
    {
        /// <summary>
        /// GetConditions receives this as a plain int; only 1 adds the accessible context.
        /// </summary>
        public enum Mode : int
        {
            UseAccessibleContext = 1,
            DoNotUseAccessibleContext = 2
        }

        /// <summary>
        /// Used both as row numbers and as parent and brother links between expressions.
        /// </summary>
        const int FIRST_ROW = 1;
        const int SECOND_ROW = 2;
        /// <summary>
        /// Shared state written by the public entry methods and read by every builder; each call
        /// replaces it with the current caller's project and user.
        /// </summary>
        VNProject m_oProject;
        SessionContext m_oSessionContext;

        /// <summary>
        /// Initializes the class
        /// </summary>
        public WebViewBaseQuery()
        {
            MqEventLog.LogInformation("Loading a web view base query object.", MqEventLog.EventLogLevel.Verbose);
            // The context is created once here; its user name and session ID are overwritten on
            // each call.
            m_oSessionContext = new SessionContext();
        }

        /// <summary>
        /// To be used when the user must select explicitly the context to display. This includes the predifined base query
        /// and security conditions.
        /// </summary>
        /// <param name="BaseQueryID"></param>
        /// <param name="oCenApp"></param>
        /// <param name="SessionID"></param>
        public IMqCondExpressionCol GetConditions(int BaseQueryID, object oCenApp, int SessionID, int Mode)
        {
            //Base query must return only same project records
            //appends user security conditions (other than accessible context)
            IMqCondExpressionCol oCondCol = (IMqCondExpressionCol)new CMqExpressionCol();
            try
            {
                // The int is cast without checking, so 2, 5 or any other value except 1 all skip
                // the accessible-context step.
                WebViewBaseQuery.Mode oMode = (WebViewBaseQuery.Mode)Mode;
                MqCensusSessionCore oCensSess = new MqCensusSessionCore((IMqCenApp)oCenApp);
                // Project and user must be set before the builders below run, because all of them
                // read this state.
                m_oProject = oCensSess.CurrentProject;
                m_oSessionContext.UserName = oCensSess.GetUserName();
                m_oSessionContext.SessionID = SessionID;

                MqEventLog.LogInformation("Initializing the web view base query object for Project:" + m_oProject.Name +
                                           ", User:" + m_oSessionContext.UserName + ", Session:" + m_oSessionContext.SessionID +
                                           ", Mode:" + oMode, MqEventLog.EventLogLevel.Verbose);
                

                // If the base query fails, its builder returns null, the append below then throws,
                // and the catch leaves this method returning null instead of an empty collection.
                oCondCol = GetDefinedBaseQueryConditions(BaseQueryID);

                string sAndOr = "AND";
                // The join is passed by ref, so it has to be held in a variable.
                oCondCol.AppendExternalCol(GetUserConditions(), ref sAndOr);

                if (oMode == WebViewBaseQuery.Mode.UseAccessibleContext)
                {    
                    // A separate variable is used for this second by-ref join.
                    string sAndOr1 = "AND";
                    oCondCol.AppendExternalCol(GetAccessibleContextConditions(), ref sAndOr1);
                }
                
                // Here the wrapper only prints the finished expressions to the debug log; the
                // value returned is oCondCol.
                ConditionExpressionCollection oCondExprCol = new ConditionExpressionCollection();
                oCondExprCol.Init(oCondCol);
                MqEventLog.LogInformation("Finished creating Base Query expressions:" + oCondExprCol.Print(), MqEventLog.EventLogLevel.Debugging);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return oCondCol;
        }

        /// <summary>
        /// Returns only the accessible-context conditions. It sets the project and user but not the
        /// session ID, which keeps whatever value it had before.
        /// </summary>
        public IMqCondExpressionCol GetConditions_AccessibleContext(object oCenApp)
        {
            IMqCondExpressionCol oCondCol = (IMqCondExpressionCol)new CMqExpressionCol();

            try
            {
                MqCensusSessionCore oCensSess = new MqCensusSessionCore((IMqCenApp)oCenApp);
                m_oProject = oCensSess.CurrentProject;
                m_oSessionContext.UserName = oCensSess.GetUserName();
                oCondCol = GetAccessibleContextConditions();
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return oCondCol;
        }

        private IMqCondExpressionCol GetUserConditions()
        {
            MqEventLog.LogInformation("Loading Base Query User Conditions:" + m_oProject.Name +
                                              ", User:" + m_oSessionContext.UserName + ", Session:" + m_oSessionContext.SessionID, MqEventLog.EventLogLevel.Verbose);
            //Show only in summary - expressions
            IMqCondExpressionCol oCondCol = (IMqCondExpressionCol)new CMqExpressionCol();

            try
            {
                IMqCondExpression oCondExprShow1 = (IMqCondExpression)new CMqExpression();

                //first try our standard tShowInSummary
                CMqField oShowInSummFld = m_oProject.Fields.GetFieldByGID("tShowInSummary");

                // The field is looked up by global ID; when it is missing, both rows fall back to
                // the main table's tShowInSummary column by name and carry no field ID.
                if (oShowInSummFld != null)
                {
                    MqEventLog.LogInformation("Field with Global ID tShowInSummary found. ID:" + oShowInSummFld.FieldID + ", Table:" + 
                                              oShowInSummFld.TableName , MqEventLog.EventLogLevel.Verbose);
                    oCondExprShow1.Field = oShowInSummFld.FieldName;
                    oCondExprShow1.FieldID = oShowInSummFld.FieldID;
                }
                else
                {
                    MqEventLog.LogInformation("Field with Global ID tShowInSummary not found in project " + m_oProject.Name, 
                                              MqEventLog.EventLogLevel.Verbose);
                    oCondExprShow1.Field = m_oProject.MainDataTable + ".tShowInSummary";
                }
                oCondExprShow1.Operator = "=";
                oCondExprShow1.Value = "'-1'";
                oCondExprShow1.AndOr = "OR";
                oCondExprShow1.Row = FIRST_ROW;
                oCondExprShow1.Parent = 0;
                oCondExprShow1.Level = 0;
                oCondExprShow1.Child = 1;
                oCondExprShow1.Brother = SECOND_ROW;

                oCondCol.AddExternal(oCondExprShow1);

                IMqCondExpression oCondExprShow2 = (IMqCondExpression)new CMqExpression();
                 
                if (oShowInSummFld != null)
                {
                    oCondExprShow2.Field = oShowInSummFld.FieldName;
                    oCondExprShow2.FieldID = oShowInSummFld.FieldID;
                }
                else
                {
                    oCondExprShow2.Field = m_oProject.MainDataTable + ".tShowInSummary";
                }
                oCondExprShow2.Operator = "=";
                // The entry is derived from the session context, so UserName and SessionID must be
                // set before this point.
                oCondExprShow2.Value = VNString.SurroundSingleQuote(VNQuery.GetShowInSummaryListEntry(m_oSessionContext));
                oCondExprShow2.AndOr = "AND";
                oCondExprShow2.Row = SECOND_ROW;
                oCondExprShow2.Parent = FIRST_ROW;
                oCondExprShow2.Level = 1;
                oCondExprShow2.Brother = FIRST_ROW;

                oCondCol.AddExternal(oCondExprShow2);

                ConditionExpressionCollection oCondExprCol = new ConditionExpressionCollection();
                oCondExprCol.Init(oCondCol);
                MqEventLog.LogInformation(oCondExprCol.Print(), MqEventLog.EventLogLevel.Debugging);
            }
            catch (Exception ex)
            {
                // On failure the collection is returned as far as it was built, for example with
                // only row 1.
                MqEventLog.LogError(ex);
            }

            return oCondCol;
        }

        private IMqCondExpressionCol GetDefinedBaseQueryConditions(int iBaseQueryID)
        {
            MqEventLog.LogInformation("Loading the View Base Query :" + m_oProject.Name +
                                      ", Query:" + iBaseQueryID, MqEventLog.EventLogLevel.Verbose);

            try
            {
                // A VNQuery is built by ID on the project's definition store, and its Expressions
                // are the predefined conditions.
                VNQuery oVNQuery = new VNQuery();

                VNDBUtils.VNDataStore oDS = m_oProject.GetDataStore(VNProject.DataStoreType.cenDef);
                oVNQuery.m_dbDef = oDS;
                oVNQuery.ID = iBaseQueryID;

                //Get the expressions from the query class - these are the predefined conditions
                IMqCondExpressionCol oCondExpressionCol = (IMqCondExpressionCol)oVNQuery.Expressions;

                ConditionExpressionCollection oCondExprCol = new ConditionExpressionCollection();
                oCondExprCol.Init(oCondExpressionCol);

                // Add an ANDing at the end of the expression - Base query returns only the same project records.
                IMqCondExpression oLastCond = oCondExprCol.GetLast();
                // An empty query has no last expression, so nothing is changed; otherwise a query
                // ending "Status = Open OR" now ends in AND, so the user conditions appended later
                // are ANDed on.
                if (oLastCond != null)
                {
                    oLastCond.AndOr = ConditionExpression.AND_JOIN;
                }
                MqEventLog.LogInformation(oCondExprCol.Print(), MqEventLog.EventLogLevel.Debugging);
                return oCondExpressionCol;
            }
            catch (Exception ex)
            {

                MqEventLog.LogError(ex);
                // Null on failure; GetConditions does not check for it.
                return null;
            }
        }
        
        private IMqCondExpressionCol GetAccessibleContextConditions()
        { 
            MqEventLog.LogInformation("Loading the Accessible Context Conditions for the Base Query :" + m_oProject.Name, 
                                        MqEventLog.EventLogLevel.Verbose);

            // Location forms one collection; department with organization ANDed on forms another,
            // which is passed to InsertAndInParentheses at FIRST_ROW of the location collection.
            IMqCondExpressionCol oAccessibleCondition = GetAccessibleLocationCondition();
            IMqCondExpressionCol oAccessibleDepartCondition = GetAccessibleDepartmentCondition();

            string sAnd = "AND";
            // A fresh variable is used because the join is passed by ref.
            oAccessibleDepartCondition.AppendExternalCol(GetAccessibleOrganizationCondition(), ref sAnd);

            ConditionExpressionCollection oCondExprCol = new ConditionExpressionCollection();
            oCondExprCol.Init(oAccessibleCondition);
            oCondExprCol.InsertAndInParentheses(oAccessibleDepartCondition, FIRST_ROW);
            MqEventLog.LogInformation(oCondExprCol.Print(), MqEventLog.EventLogLevel.Debugging);

            // The result is the location collection that the wrapper was initialized with; when
            // Location is missing, it starts out empty.
            return oAccessibleCondition;
        }

        private IMqCondExpressionCol GetAccessibleLocationCondition()
        {
            IMqCondExpressionCol oCondCol = (IMqCondExpressionCol)new CMqExpressionCol();
            IMqCondExpression oCondExprOne = (IMqCondExpression)new CMqExpression();
            // Like the department and organization builders, this returns an empty collection and
            // logs at verbose level when its global-ID field is missing, so a project without the
            // field just loses that condition.
            CMqField oLocationFld = m_oProject.Fields.GetFieldByGID("Location");

            if (oLocationFld != null)
            {
                oCondExprOne.Field = oLocationFld.FieldName;
                oCondExprOne.FieldID = oLocationFld.FieldID;
                oCondExprOne.Operator = "=";
                // Compared against this token text instead of a quoted literal like the summary
                // conditions use.
                oCondExprOne.Value = "<Is Accessible Location>";
                oCondExprOne.AndOr = "AND";
                oCondExprOne.Row = FIRST_ROW;
                oCondCol.AddExternal(oCondExprOne);
            }
            else
            {
                MqEventLog.LogInformation("Field with Global ID Location not found in project " + m_oProject.Name, MqEventLog.EventLogLevel.Verbose);
            }
            
            return oCondCol;
        }

        private IMqCondExpressionCol GetAccessibleDepartmentCondition()
        {
            IMqCondExpressionCol oCondCol = (IMqCondExpressionCol)new CMqExpressionCol();

            IMqCondExpression oCondExprOne = (IMqCondExpression)new CMqExpression();
            // Same shape as the location builder, with the Department field and its own token.
            CMqField oDepFld = m_oProject.Fields.GetFieldByGID("Department");

            if (oDepFld != null)
            {
                oCondExprOne.Field = oDepFld.FieldName;
                oCondExprOne.FieldID = oDepFld.FieldID;
                oCondExprOne.Operator = "=";
                oCondExprOne.Value = "<Is Accessible Department>";
                oCondExprOne.AndOr = "AND";
                oCondExprOne.Row = FIRST_ROW;
                oCondCol.AddExternal(oCondExprOne);
            }
            else
            {
                MqEventLog.LogInformation("Field with Global ID Department not found in project " + m_oProject.Name, MqEventLog.EventLogLevel.Verbose);
            }
            return oCondCol;
        }

        private IMqCondExpressionCol GetAccessibleOrganizationCondition()
        {
            IMqCondExpressionCol oCondCol = (IMqCondExpressionCol)new CMqExpressionCol();
            IMqCondExpression oCondExprOne = (IMqCondExpression)new CMqExpression();
            // Same shape again, with the Organization field; GetAccessibleContextConditions ANDs
            // it onto the department collection.
            CMqField oOrgFld = m_oProject.Fields.GetFieldByGID("Organization");

             if (oOrgFld != null)
            {
                oCondExprOne.Field = oOrgFld.FieldName;
                oCondExprOne.FieldID = oOrgFld.FieldID;
                oCondExprOne.Operator = "=";
                oCondExprOne.Value = "<Is Accessible Organization>";
                oCondExprOne.AndOr = "AND";
                oCondExprOne.Row = FIRST_ROW;
                oCondCol.AddExternal(oCondExprOne);
            }
            else
            {
                MqEventLog.LogInformation("Field with Global ID Organization not found in project " + m_oProject.Name, MqEventLog.EventLogLevel.Verbose);
            }

            return oCondCol;
            
            
        }
    }
}
