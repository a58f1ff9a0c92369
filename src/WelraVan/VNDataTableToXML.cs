/*
 * Turns a data table and its SQL field list into XML, using a template file whose path is fixed at
 * construction. The two-argument GenerateXML reads the template text and hands it on to the
 * three-argument overload, which does the generation. Any read or generation error is logged and
 * gives an empty string.
 */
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

        string m_xmlPath;
        /// <summary>
        /// Held for the three-argument overload; the two-argument path itself only needs the
        /// template path.
        /// </summary>
        VNProject m_oVNProject;

        public VNDataTableToXML(string xmlPath, VNProject oVNProject)
        {
            m_xmlPath = xmlPath;
            m_oVNProject = oVNProject;
        }

        /// <summary>
        /// Reads the whole template file whose path the constructor was given.
        /// </summary>
        public string GenerateXML(System.Data.DataTable dtData, CMqSQLFieldCol oSQLFlds)
        {
            try
            {
                // The file is reread on every call; VNDtsAttachments.GetListXML keeps its own copy
                // and calls the three-argument overload directly.
                string strXMLInputFieldNames = File.ReadAllText(m_xmlPath);
                return GenerateXML(dtData, oSQLFlds, strXMLInputFieldNames);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                // An empty string marks failure, so callers cannot tell it apart from an empty
                // result.
                return "";
            }
        }

    }
}
