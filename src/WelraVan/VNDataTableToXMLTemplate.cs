using System.Data;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using MqDBTools404;
using MqSQL10;

namespace WelraVan
{
    partial class VNDataTableToXML
    {
        /// <summary>
        /// The template once per row, each &lt;Mq:FieldVal&gt;global ID&lt;/Mq:FieldVal&gt; replaced by the
        /// row's XML-escaped value of that field of the statement; "" for a field it doesn't hold.
        /// </summary>
        public string GenerateXML(DataTable dtData, CMqSQLFieldCol oSQLFlds, string strXMLTemplate)
        {
            StringBuilder sbXML = new StringBuilder();
            Regex oFieldTag = new Regex(Regex.Escape(m_MQ_START_TAG) + "(.*?)" + Regex.Escape(m_MQ_CLOSING_TAG));
            foreach (DataRow oRow in dtData.Rows)
            {
                sbXML.Append(oFieldTag.Replace(strXMLTemplate, oTag =>
                {
                    CMqField oFld = oSQLFlds.GetFieldByGID(oTag.Groups[1].Value);
                    return oFld == null ? "" : SecurityElement.Escape(oRow[oFld.OriginalFieldCaption].ToString());
                }));
            }
            return sbXML.ToString();
        }
    }
}
