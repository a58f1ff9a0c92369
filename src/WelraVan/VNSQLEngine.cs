/*
 * Sets the ORDER BY of a wrapped MqSQL10 statement from a single field, using the wrapped engine
 * to turn the sort descriptor into clause text.
 */
using System;
using MqSQL10;
using MqUtilsNET;

namespace WelraVan
{
    /// <summary>
    /// Class to be eventually removed or to contain all the functions required for the 
    /// oSQLEngine.
    /// </summary>
    internal class VNSQLEngine
    {
        private MqSQL10.CMqSQLStatement m_oSQLStatement;
        private MqSQL10.CMqSQLEngine m_oSQLEngine;

        public VNSQLEngine(MqSQL10.CMqSQLStatement oSQLStatement, MqSQL10.CMqSQLEngine oSQLEngine)
        {
            m_oSQLStatement = oSQLStatement;
            m_oSQLEngine = oSQLEngine;
        }

        public bool AddOrderBy(int iFldID, bool bDescending)
        {
            try
            {
                // The clause is assigned only after GetOrderBy returns, so on an exception the
                // previous ORDER BY stays and false is returned after logging.
                m_oSQLStatement.OrderByClause = m_oSQLEngine.GetOrderBy(ConstructOrderBy(iFldID, bDescending));
                return true;
            }
            catch (Exception e)
            {                
                MqEventLog.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Example: field 12 descending gives a one-element array holding SortingColumn "12" and
        /// Criteria "DESC "; ascending leaves Criteria empty.
        /// </summary>
        public static object ConstructOrderBy(int iFldID, bool bDescending)
        {
            CMqOrderByExpression oOrder = new CMqOrderByExpression();
            object[] arrColl = new Object[1];
            oOrder.SortingColumn = iFldID.ToString();
            if (bDescending)
                oOrder.Criteria = "DESC ";
            else
                oOrder.Criteria = "";
            arrColl[0] = oOrder;
            return arrColl;
        }
    }

}
