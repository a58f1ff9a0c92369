using System;
using System.Runtime.InteropServices;
using System.Data;
using MqUtilsNET;
using MqCenInt;
using System.Linq;

namespace WelraVan
{
    // .NET version of CMqExpressionCol from xPort.
    [Guid("5184cc78-c7c0-44d9-80e7-59bf27165d00")]
    public class ConditionExpressionCollection : IConditionExpressionCollection 
    {
        /// <summary>
        /// Keyed by row number. Every method assumes Init or Load has set this.
        /// </summary>
        private IMqCondExpressionCol m_oExprCol;

        public ConditionExpressionCollection()
        {
        }

        public void Init(IMqCondExpressionCol oExprCol)
        {
            m_oExprCol = oExprCol;
        }

        /// <summary>
        /// Inserts the given rows as children of iParentRow. If that row is missing, the call only
        /// logs and inserts nothing.
        /// </summary>
        public void InsertAndInParentheses(IMqCondExpressionCol oExprColToInsert, int iParentRow)
        {
            if (m_oExprCol.Exists(iParentRow))
            {
                this.InsertRows(oExprColToInsert, iParentRow, true);
            }
            else
            {
                MqEventLog.LogInformation("Cannot append to row " + iParentRow + " because it does not exist in the expressions collection ", MqEventLog.EventLogLevel.H);
            }
        }

        /// <summary>
        /// Order matters: existing rows are moved first to open a gap, then the incoming rows are
        /// renumbered into the gap, and only then are they added.
        /// </summary>
        private void InsertRows(IMqCondExpressionCol oRowsToInsert, int iInsertAfterRow, bool bInsertasChild)
        {
            IMqCondExpression oParent;
            IMqCondExpression oExpToInsert;
            int iNewRowNumFrom = 0;
            Array iKeys;

            if (this.m_oExprCol.Exists(iInsertAfterRow))
            {
                // Get the Row we are inserting after as we will need to modify it.
                oParent = this.m_oExprCol[iInsertAfterRow];

                // Shift down all the rows below iInserAfterRow
                iNewRowNumFrom = iInsertAfterRow + 1;
                // For example, inserting two rows after row 3 moves rows 4 and up down by two, so
                // row 4 becomes 6.
                this.ShiftRowsDown(iNewRowNumFrom, iNewRowNumFrom + oRowsToInsert.Count);

                // Use the Transitive property to reduce unneccessary 
                // computation on shifting down rows in the expression 
                // column that is to be inserted.
                // Example if we are inserting rows 2,3 and 4 with row 2 
                // being the parent then if we were shifting down all the 
                // columns to their new place individually (inefficient) 
                // we would be shifting 4 to 6, then 3 to 5, then 2 to 4. 
                // Using the transitive property we reduce this to 4 to 6, 
                // then 3 to 4 since 2 -> 4=> 3->5. The transitive property
                // reduces the computation cost by a half.
                ConditionExpressionCollection oSubExprCol = new ConditionExpressionCollection();
                oSubExprCol.Init(oRowsToInsert);
                iKeys = (Array)oRowsToInsert.Keys();
                oExpToInsert = oRowsToInsert[(int)iKeys.GetValue(0)];
                // Renumbers the incoming set so its first key becomes iNewRowNumFrom. This also
                // rewrites Parent and Brother links inside that set.
                oSubExprCol.ShiftRowsDown(oExpToInsert.Row, iNewRowNumFrom);
                
                //Update the newly inserted rows to be in line with the 
                //parent row and adjust keys to be in line with
                //position to shift it to.

                //Where were just shifting, restore key values.
                iKeys = (Array)oRowsToInsert.Keys();
                // Counts the top-level incoming rows attached so far; after the loop it is their
                // total.
                int iCurrentInsertPos=0;
                for (int iExpInsertIndex = 0; iExpInsertIndex < iKeys.GetLength(0); iExpInsertIndex++)
                {
                    oExpToInsert = oRowsToInsert[(int)iKeys.GetValue(iExpInsertIndex)];
                    if (bInsertasChild)
                    {
                        // Only top-level incoming rows (Parent 0) are hung under the parent;
                        // nested rows keep their already renumbered parents.
                        if (oExpToInsert.Parent == 0)
                        {
                            oExpToInsert.Parent = oParent.Row;
                            iCurrentInsertPos = iCurrentInsertPos + 1;
                        }
                        // Every incoming row goes one level below the parent. For example, with
                        // the parent at level 1, an incoming level 0 row becomes 2 and a level 1
                        // row becomes 3.
                        oExpToInsert.Level = oExpToInsert.Level + oParent.Level + 1;
                        oParent.Child = iCurrentInsertPos;
                    }
                    this.m_oExprCol.AddExternal(oExpToInsert.Clone());
                }
            }
        }

        /// <summary>
        /// Moves every row keyed at or above the shift point so that it lands at
        /// iNewRowValue_AtShiftPoint, keeping the rows' relative order.
        /// </summary>
        private void ShiftRowsDown(int iCurrentRowValue_ShiftPoint, int iNewRowValue_AtShiftPoint)
        {
            int iNewRow;
            Array iRows;
            IMqCondExpression oExpToShift;


            iRows = (Array)m_oExprCol.Keys();
            // Targets are computed from Count, so the highest key is taken to equal Count. For
            // example, with keys 1..5 and a shift of 4 to 6, row 5 gets 7 and row 4 gets 6.
            iNewRow = this.m_oExprCol.Count + (iNewRowValue_AtShiftPoint - iCurrentRowValue_ShiftPoint);
            // Working from the highest key down moves each row into a slot already vacated, so a
            // new key never meets one still in use.
            for (int iRowIndex = (iRows.GetLength(0)) - 1; iRowIndex >= 0; iRowIndex--)
            {
                if ((int)iRows.GetValue(iRowIndex) >= iCurrentRowValue_ShiftPoint)
                {
                    oExpToShift = this.m_oExprCol[(int)iRows.GetValue(iRowIndex)];
                    this.UpdateRow(oExpToShift, iNewRow);
                    iNewRow = iNewRow - 1;
                }
            }
        }

        /// <summary>
        /// Places one row directly after iInsertAfterRow and pushes every later row down by one.
        /// Nothing happens if that row does not exist.
        /// </summary>
        private void InsertRow(IMqCondExpression oExpRowToInsert, int iInsertAfterRow)
        {
            IMqCondExpression oExpToInsertAfter;
            Array iRows;
            int iRows_Row;
            int iRowIndex;
            IMqCondExpression oCurrentExpRow;

           
            if (this.m_oExprCol.Exists(iInsertAfterRow))
            {
                oExpToInsertAfter = this.m_oExprCol[iInsertAfterRow];

                oExpRowToInsert.Row = oExpToInsertAfter.Row+1;

                //Loop through and find all the rows where row is greater than the row we are inserting after.
                iRows = (Array)this.m_oExprCol.Keys();
                for (iRowIndex = 0; iRowIndex < iRows.GetLength(0); iRowIndex++)
                {
                    iRows_Row = ((int)iRows.GetValue(iRowIndex));
                    if (iRows_Row > oExpToInsertAfter.Row)
                    {
                        oCurrentExpRow = this.m_oExprCol[iRows_Row];
                        UpdateRow(oCurrentExpRow, oCurrentExpRow.Row + 1);

                    }
                }
                this.m_oExprCol.AddExternal(oExpRowToInsert);
            }
        }

        //UpdateRow will update a rows row and key values and propagate the change to any child rows.
        private void UpdateRow(IMqCondExpression oExpToUpdate, int iNewRow)
        {
            int iOldRow;
            Array iRows;
            int iRow;
            IMqCondExpression oTestExp;

            //Grab a copy of the row number
            iOldRow = oExpToUpdate.Row;

            //Update the row number
            oExpToUpdate.Row = iNewRow;

            //Since the key for this item has been changed too
            this.m_oExprCol.set_Key(iOldRow, oExpToUpdate.Row);


            iRows = (Array)this.m_oExprCol.Keys();

            // Rows in iRows don't always start at 0
            for (int iRowIndex = 0; iRowIndex < iRows.GetLength(0); iRowIndex++)
            {
                iRow = (int)iRows.GetValue(iRowIndex);

                oTestExp = this.m_oExprCol[iRow];
                if (oTestExp.Parent == iOldRow)
                {
                    oTestExp.Parent = oExpToUpdate.Row;
                }
                if (oTestExp.Brother == iOldRow)
                {
                    oTestExp.Brother = oExpToUpdate.Row;
                }
            }
        }

        /// <summary>
        /// Returns null when the collection is empty. "Last" means the last entry in Keys order.
        /// </summary>
        public IMqCondExpression GetLast()
        {
            Array iRows = (Array)this.m_oExprCol.Keys();
            IMqCondExpression oLastRow = null;
            if (iRows.Length > 0)
            {
                int i = (int)iRows.GetValue(iRows.GetUpperBound(0));
                oLastRow = this.m_oExprCol[i];
            }
            return oLastRow;

        }

        public IMqCondExpression GetFirst()
        {
            IMqCondExpression oFirstRow = null;
            Array iRows = (Array)this.m_oExprCol.Keys();
            if (iRows.Length > 0)
            {
                int i = (int)iRows.GetValue(iRows.GetLowerBound(0));
                oFirstRow = this.m_oExprCol[i];
            }
            return oFirstRow;
        }

        public string Print()
        {
            string sPrint = "";
            Array iRows = (Array)this.m_oExprCol.Keys();
            int i;
            // A single instance is reused; Copy overwrites it for each row. An empty collection
            // prints "".
            ConditionExpression oCondExpr = new ConditionExpression();

            for (i = 0; i < (iRows.GetLength(0)); i++)
            {

                oCondExpr.Copy(this.m_oExprCol[(int)iRows.GetValue(i)]);


                sPrint = sPrint + oCondExpr.Print() + "\n";
            }
            return sPrint;
        }


        /// <summary>
        /// A null dataset leaves the collection untouched and returns it as is. Only the first
        /// table is read, and when Row values repeat, the first row wins.
        /// </summary>
        public IMqCondExpressionCol Load(DataSet dsCondExpressions)
        {
            if (dsCondExpressions != null)
            {
                if (m_oExprCol == null)
                {
                    m_oExprCol = (IMqCondExpressionCol) new MqSQL10.CMqExpressionCol();
                }

                using (DataTable dt = dsCondExpressions.Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ConditionExpression xp = new ConditionExpression();
                        xp.Load(dr);

                        if (!m_oExprCol.Exists(xp.Row))
                        {
                            m_oExprCol.AddExternal(xp.CloneToMqExpr() as IMqCondExpression);
                        }
                    }
                }
            }
            return m_oExprCol;
        }

    }
}
