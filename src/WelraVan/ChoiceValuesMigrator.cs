/*
 * Re-maps the stored values of a multiple-choice field from IDs in the field's own choice list to
 * IDs in a target choice table, matching on the choice name. MigrateValues reads the nID and field
 * value of every row in the field's table. It builds a source choice table from the field's
 * ChoiceValues and hands each row to MigrateOneValue. MigrateOneValue turns the old ID into a
 * name, finds that name's ID in the target table, then writes an UPDATE to the cenDat data store
 * and logs it. Rows whose value has no name, or whose name has no match, are left unchanged.
 */
using System;
using MqDBTools404;
using System.Data;
using MqCenUtilsNET;
using MqUtilsNET;

namespace WelraVan
{
    public class ChoiceValuesMigrator
    {
        
        public ChoiceValuesMigrator(VNProject oProject)
        {
            m_oProject = oProject;
        }

        #region "public methods"

        public void MigrateValues(VNDBUtils.Field oFld, VNDBUtils.ChoiceTable oTargetChoiceTable)
        {
            //Process only if the field is a Multiple Choice field or a Multiple Choice Other field.
            if (oFld.RelationShipType == VNDBUtils.TableRelationshipType.RelationshipExisting
                || oFld.RelationShipType == VNDBUtils.TableRelationshipType.RelationshipMultipleChoiceOther)
            {
                // The cast requires the field's MqField to be a CMqField; any other type throws
                // InvalidCastException before any row is read.
                CMqField oMqField = (CMqField)oFld.MqField;
                VNDBUtils.ChoiceTable oSourceChoiceTable = new VNDBUtils.ChoiceTable(oMqField.ChoiceValues);
                // Reads the whole table at once, one row per record, in nID order, so the updates
                // run in ascending record order.
                string sSQL = "SELECT [nID], [" + oFld.Name + "] FROM [" + oFld.Table + "] ORDER BY [nID]";
                DataSet oDS = m_oProject.ExecuteQuery(sSQL);
                DataTable oDT = oDS.Tables[0];
                try
                {
                    foreach (DataRow oDR in oDT.Rows)
                    {
                        MigrateOneValue(MqCenUtils.IfNullL(oDR["nID"]),
                                        MqCenUtils.IfNullL(oDR[oFld.Name]),
                                        oFld,
                                        oSourceChoiceTable,
                                        oTargetChoiceTable);
                    }
                }
                finally
                {
                    if (oDT != null) oDT.Dispose();
                }
            }
        }
        


        #endregion
        #region "private methods"

        private void MigrateOneValue(int iRecID,
                                    int iValueToMigrate,
                                    VNDBUtils.Field oFld,
                                    VNDBUtils.ChoiceTable oSourceChoiceTable,
                                    VNDBUtils.ChoiceTable oTargetChoiceTable)
        {
            try
            {
                string sCurrentValue = oSourceChoiceTable.GetName(iValueToMigrate);
                // An empty name means the stored ID is not in the source list; such rows are
                // skipped without any log entry.
                if (sCurrentValue != "")
                { 
                    int iNewValueID = oTargetChoiceTable.GetID(sCurrentValue);
                    if (iNewValueID != VNDBUtils.ChoiceTable.ID_NotFound)
                    {
                        // Example: record 12 holds 3, source ID 3 is named "Red" and target "Red"
                        // has ID 7, which gives UPDATE [table] SET [field]=7 WHERE nID=12.
                        string sSQL = "UPDATE [" + oFld.Table + "] SET [" + oFld.Name + "]=" + iNewValueID + " WHERE nID=" + iRecID;
                        m_oProject.GetDataStore(VNProject.DataStoreType.cenDat).ExecuteScalar(sSQL);
                        MqEventLog.LogInformation("Updated value for record " + iRecID + ". From [" + iValueToMigrate + "] to [" + iNewValueID + "]");
                    }
                    else
                    {
                        MqEventLog.LogWarning("There is no choice that matches [" + sCurrentValue + "] in the Choice Table [" + oTargetChoiceTable.Name + "] for record [" + iRecID + "]");
                    }
                }
            }
            catch (Exception eX)
            {
                // Errors are logged and swallowed per row, so one failing record does not stop
                // MigrateValues from processing the remaining rows.
                MqEventLog.LogError(eX);
            }
            
        }



        #endregion


        #region "private members"

        /// <summary>
        /// The project is used both to read the rows (ExecuteQuery) and to reach the cenDat data
        /// store for the updates.
        /// </summary>
        private VNProject m_oProject;

        #endregion

    }
}
