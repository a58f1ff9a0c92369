using System;
using System.Xml.XPath;
using System.IO;
using MqDBTools404;
using MqUtilsNET;
using MqCenUtilsNET;
using MqSQL10;


namespace WelraVan
{
    partial class VNDataTableToXML
    {
        const string m_MQ_START_TAG = "<Mq:FieldVal>";
        const string m_MQ_CLOSING_TAG = "</Mq:FieldVal>";

        StreamReader m_xmlFile;
        VNProject m_oVNProject;

        public VNDataTableToXML(string xmlPath, VNProject oVNProject)
        {
            m_xmlFile = new StreamReader(xmlPath);
            m_oVNProject = oVNProject;
        }

        /// <summary>
        /// Reads the whole template file from the reader opened in the constructor, so a second
        /// call on the same instance reads from the end and gets an empty template.
        /// </summary>
        public string GenerateXML(System.Data.DataTable dtData, CMqSQLFieldCol oSQLFlds)
        {
            try
            {
                string strXMLInputFieldNames = m_xmlFile.ReadToEnd();
                return GenerateXML(dtData, oSQLFlds, strXMLInputFieldNames);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing file or a generation error, is logged and turns
                // into an empty string rather than an exception.
                MqEventLog.LogError(ex);
                return "";
            }
        }

    }
}
