/*
 * Lists and checks the attachments that one parent record holds in one category. GetListDataTable
 * builds a SELECT through CMqSQLEngine over every project field stored in the attachments table,
 * keeps the rows of m_iParentID and GetAttachmentCategory(), and rewrites the URL of uploaded
 * rows. Exists counts the rows that match the parent, name, URL and category. Both methods read
 * the table and data store of m_oMainAttachmentsFld.
 */
using System;
using System.Data;
using System.Linq;
using MqDBTools404;
using MqSQL10;

namespace WelraVan
{
    public partial class VNDtsAttachments
    {
        private const string FLD_PARENT_ID = "nParentID";

        /// <summary>
        /// The attachments of ParentID in this field's category, a column per field of the attachments
        /// table, named after its global ID; an uploaded one's URL points to the uploaded file.
        /// </summary>
        private DataTable GetListDataTable(ref CMqSQLFieldCol oSQLFlds)
        {
            CMqSQLEngine oSQLEngine = new CMqSQLEngine();
            oSQLEngine.Initialize(m_oVNProject.DataStores, m_oVNProject.MqProject.Fields, m_oVNProject.GetDataProvider(), m_oVNProject.MqProject.Macros);

            oSQLFlds = new CMqSQLFieldCol();
            foreach (CMqField oFld in m_oVNProject.MqProject.Fields.Where(f => f.TableName == m_oMainAttachmentsFld.TableName))
            {
                oSQLFlds.Add(oFld);
            }
            // The IDs go into an object because GetSelect takes them by ref, so GetFrom gets
            // whatever GetSelect leaves in that variable.
            object oFldIDs = oSQLFlds.Select(f => f.FieldID).ToArray();

            CMqSQLStatement oStatement = new CMqSQLStatement();
            oStatement.SelectClause = oSQLEngine.GetSelect(ref oFldIDs);
            oStatement.FromClause = oSQLEngine.GetFrom(oFldIDs);
            // The category column is found by global ID among the fields of the attachments table.
            // @p0 and @p1 bind in the order ExecuteQuery gets them: the parent ID, then the
            // category.
            oStatement.WhereClause = "[" + m_oMainAttachmentsFld.TableName + "].[" + FLD_PARENT_ID + "] = @p0 AND [" +
                                     m_oMainAttachmentsFld.TableName + "].[" + oSQLFlds.GetFieldByGID(VNAttachment.FLD_CATEGORY).FieldName + "] = @p1";
            DataTable dtAttachments = m_oVNProject.DataStore(m_oMainAttachmentsFld.TableDS).ExecuteQuery(oStatement.GetSQL(), m_iParentID, GetAttachmentCategory()).Tables[0];

            foreach (DataRow oRow in dtAttachments.Rows)
            {
                // Enum.Parse accepts the member's name or its number, and throws on an empty or
                // unknown value, so a null Source stops the whole list.
                if ((AttachmentSource)Enum.Parse(typeof(AttachmentSource), oRow[VNAttachment.FLD_SOURCE].ToString()) == AttachmentSource.Uploaded)
                {
                    // Only the returned table changes here, and nothing is written back to the
                    // store.
                    oRow[VNAttachment.FLD_URL] = FormatUploadURL(oRow[VNAttachment.FLD_NAME].ToString(), oRow[VNAttachment.FLD_URL].ToString());
                }
            }
            return dtAttachments;
        }

        /// <summary>
        /// Whether ParentID already holds an attachment of this field with the same name and URL.
        /// </summary>
        public bool Exists(VNAttachment oAttachment)
        {
            CMqField oNameFld = m_oVNProject.Fields.GetFieldByGID(VNAttachment.FLD_NAME);
            CMqField oURLFld = m_oVNProject.Fields.GetFieldByGID(VNAttachment.FLD_URL);
            CMqField oCategoryFld = m_oVNProject.Fields.GetFieldByGID(VNAttachment.FLD_CATEGORY);
            // The names come from all the project's fields by global ID, not only those of the
            // attachments table, and are not joined.
            string sSQL = "SELECT COUNT(*) FROM [" + m_oMainAttachmentsFld.TableName + "] WHERE [" + FLD_PARENT_ID + "] = @p0 AND [" +
                          oNameFld.FieldName + "] = @p1 AND [" + oURLFld.FieldName + "] = @p2 AND [" + oCategoryFld.FieldName + "] = @p3";
            return Convert.ToInt32(m_oVNProject.DataStore(m_oMainAttachmentsFld.TableDS).ExecuteScalar(sSQL, m_iParentID, oAttachment.Name, oAttachment.URL,
                                                                                                        GetAttachmentCategory())) > 0;
        }
    }
}
