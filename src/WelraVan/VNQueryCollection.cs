/*
 * Keeps predefined queries in a Scripting.Dictionary keyed by query ID. Load reads the system
 * query table of a definition store, which holds several rows per query, folds them into one row
 * per ID, and builds a VNQuery for each that shares the store wrapper. Exists and Item then look
 * queries up by ID, and a lookup that fails returns false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using ADODB;
using MqCenX20;
using MqDBTools404;
using MqSQL10;
using VNDBUtils;
using MqUtilsNET;
using MqCenUtilsNET;
using System.Runtime.InteropServices;

namespace WelraVan
{
    [Guid("4C5D0B9E-6044-438C-AAA2-7EBFA6F28B92")]
    public class VNQueryCollection : IVNQueryCollection
    {
        const string FLD_ID = "nID";
        const string FLD_CAPTION = "tCaption";
        const string FLD_DEFAULT_SORT = "nDefaultSort";
        const string FLD_DEFAULT_LAYOUT = "nDefaultLayout";

        protected Scripting.Dictionary m_innerCollection;

        public VNQueryCollection()
        {
            try
            {
                MqEventLog.LogInformation("Loading predefined queries.", MqEventLog.EventLogLevel.Verbose);
                // If this fails the error is logged and the field stays null, so each later call
                // fails into its own catch block.
                m_innerCollection = new Scripting.Dictionary();
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
        }

        /// <summary>
        /// One query per stored query of the Def store; the query table holds a row per condition.
        /// </summary>
        public bool Load(CMqDataStore dsDef)
        {
            try
            {
                VNDataStore oDef = new VNDataStore(dsDef);
                // Grouping by nID with MIN on the other columns gives one row per query; two rows
                // (4,'Open',1,2) become a single entry for query 4, and where rows of one ID
                // differ the smallest value is taken.
                string sSQL = "SELECT [" + FLD_ID + "], MIN([" + FLD_CAPTION + "]) AS [" + FLD_CAPTION + "], MIN([" + FLD_DEFAULT_SORT + "]) AS [" + FLD_DEFAULT_SORT +
                              "], MIN([" + FLD_DEFAULT_LAYOUT + "]) AS [" + FLD_DEFAULT_LAYOUT + "] FROM [" + VNQuery.TABLE_SYSTEM_QUERIES + "] GROUP BY [" + FLD_ID + "] ORDER BY [" + FLD_ID + "]";
                foreach (System.Data.DataRow oRow in oDef.ExecuteQuery(sSQL).Tables[0].Rows)
                {
                    VNQuery oQuery = new VNQuery();
                    oQuery.m_dbDef = oDef;
                    oQuery.ID = MqCenUtils.IfNullL(oRow[FLD_ID]);
                    oQuery.Caption = MqCenUtils.IfNull(oRow[FLD_CAPTION]);
                    oQuery.DefaultSortID = MqCenUtils.IfNullL(oRow[FLD_DEFAULT_SORT]);
                    oQuery.DefaultLayoutID = MqCenUtils.IfNullL(oRow[FLD_DEFAULT_LAYOUT]);
                    // Dictionary Add raises an error on a duplicate key, so a second Load fails on
                    // its first repeated ID, logs it and returns false, with the queries added
                    // before that still in place.
                    m_innerCollection.Add(oQuery.ID, oQuery);
                }
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        public bool Exists(int ID)
        {
            try
            {
                return m_innerCollection.Exists(ID);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        public VNQuery Item(int ID)
        {
            try
            {
                if (m_innerCollection.Exists(ID))
                {
                    // The dictionary's item and key arrays are handed to a helper that picks the
                    // item whose key matches ID.
                    return (VNQuery)MqCenUtils.GetObjectFromArray((Array)m_innerCollection.Items(), (Array)m_innerCollection.Keys(), ID);
                }
                else
                {
                    // An unknown ID gives null rather than an error.
                    return null;
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }
    }
}
