using System;
using System.Data;
using MqSQL10;

namespace WelraVan
{
    public partial class VNDtsAttachments
    {
        private const string ISSUE = "Attachments (job 17)";

        /// <summary>
        /// The attachments of ParentID.
        /// </summary>
        private DataTable GetListDataTable(ref CMqSQLFieldCol oSQLFlds)
        {
            throw new NotImplementedException(ISSUE);
        }

        /// <summary>
        /// Whether ParentID already holds an attachment with the same name and URL.
        /// </summary>
        public bool Exists(VNAttachment oAttachment)
        {
            throw new NotImplementedException(ISSUE);
        }
    }
}
