using System;
using MqSQL10;

namespace WelraVan
{
    partial class VNDataTableToXML
    {
        /// <summary>
        /// The template once per row, each field tag replaced by the row's value.
        /// </summary>
        public string GenerateXML(System.Data.DataTable dtData, CMqSQLFieldCol oSQLFlds, string strXMLTemplate)
        {
            throw new NotImplementedException("Attachments (job 17)");
        }
    }
}
