/*
 * Manages attachment sub-records of one parent record through a main attachments field. An
 * instance is set up either by the typed constructor or by the parameterless constructor followed
 * by InitCOM; both end in Initialize, which stores the session, project and field that every other
 * member reads. ParentID must be set before Add, Remove or the upload-folder members, because it
 * picks the sub-records and the folder. Uploaded files live under UploadedFilesRoot, then the
 * escaped field caption, then ParentID. GetListXML caches the template text by path across calls.
 */
using System;
using System.Linq;
using MqCenX20;
using MqDBTools404;
using MqSQL10;
using MqUtilsNET;
using System.Web;
using System.IO;
using System.Runtime.InteropServices;
using System.Data;

namespace WelraVan
{
    /// <summary>
    /// This class manages the attachments, loading, saving, and return a list of attachments to the web page
    /// </summary>
    [Guid("8C8D6E5D-ECB3-46BD-A052-260871D0D8D3")]
    public partial class VNDtsAttachments : IVNDtsAttachments
    {
        int m_iParentID;
        /// <summary>
        /// Parent record ID that Add, Remove and GetUploadFolder all use; it defaults to 0 until
        /// set.
        /// </summary>
        public int ParentID
        {
            get
            {
                return m_iParentID;
            }
            set
            {
                m_iParentID = value;
            }

        }
        /// <summary>
        /// Root folder for uploads; while it is still empty, Path.Combine gives UploadPath as the
        /// relative folder alone.
        /// </summary>
        string m_strUploadedFilesRoot = "";
        MqCensusSessionCore m_oCenSession;
        VNProject m_oVNProject;
        CMqField m_oMainAttachmentsFld;
        /// <summary>
        /// Path and text of the last template read, so GetListXML rereads the file only when the
        /// path changes.
        /// </summary>
        string m_strXMLPath = "";
        string m_strXMLContent="";

        public VNDtsAttachments(MqCensusSessionCore oCenSession, VNProject oVNProject, CMqField oMainAttachmentsFld)
        {
            Initialize(oCenSession, oVNProject, oMainAttachmentsFld);
        }

        /// <summary>
        /// COM callers use this constructor and must call InitCOM before anything else; until then
        /// session, project and field are null, and Add, Remove and GetListXML catch the resulting
        /// error and return false or an empty string.
        /// </summary>
        public VNDtsAttachments()
        {
        }

        private void Initialize(MqCensusSessionCore oCenSession, VNProject oVNProject, CMqField oMainAttachmentsFld)
        {
            m_oCenSession = oCenSession;
            m_oVNProject = oVNProject;
            m_oMainAttachmentsFld = oMainAttachmentsFld;
        }

        public void InitCOM(IMqCenApp oCenApp, CMqProject oProject, CMqField oMainAttachmentsFld)
        {
            // The COM application is wrapped in a new session and project wrapper, and then the
            // same Initialize path as the typed constructor runs.
            MqCensusSessionCore oCenSess = new MqCensusSessionCore(oCenApp);
            VNProject oVNProject = new VNProject(oProject, oCenSess);

            Initialize(oCenSess, oVNProject, oMainAttachmentsFld);
        }

        public string UploadedFilesRoot
        {
            set
            {
                m_strUploadedFilesRoot = value;
            }
        }

        /// <summary>
        /// Adds an attachment
        /// </summary>
        /// <param name="oAttachmentToAdd"></param>
        /// <returns></returns>
        public bool Add(VNAttachment oAttachmentToAdd)
        {
            try
            {
                bool bIsSuccessful = false;

                //Create a sub record
                CMqSubRecord oSubRec = new CMqSubRecord();

                //Initialize temporary sub record for attachments
                MqEventLog.LogInformation("Adding attachment to parent " + m_iParentID.ToString(), MqEventLog.EventLogLevel.Verbose);
                IMqCenApp oIMqCenApp = (IMqCenApp)m_oCenSession.Session; 
                // The session object is cast to the application interface because the sub-record
                // needs both the application and its authenticator, cast to a security context.
                oSubRec.Init(m_iParentID, m_oMainAttachmentsFld, oIMqCenApp, m_oVNProject.MqProject, m_oVNProject.MqProject.Fields, (MqCenInt.IMqSecurityContext)oIMqCenApp.Authenticator);

                //set the category
                oAttachmentToAdd.Category = GetAttachmentCategory();
                //Set the date
                oAttachmentToAdd.AddedDate = DateTime.Now;

                // The insert string is built only after the category and date are set on the
                // attachment, so those two assignments must come first.
                string strInsert = oAttachmentToAdd.GetQueryString();

                //Add the element
                if (oSubRec.@Add(strInsert, null, 0, false) > 0)
                {
                    bIsSuccessful = true;
                }
                else
                {
                    // Only an Add result above zero counts as success; zero or less is logged at
                    // error level and false is returned.
                    MqEventLog.LogInformation("No attachment was added to " + m_iParentID.ToString(), MqEventLog.EventLogLevel.Error);
                }
                return bIsSuccessful;
            }
            catch (Exception ex)
            {
                // Any exception, including one from an uninitialized instance, is logged and
                // turned into false rather than thrown.
                MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes an attachment
        /// </summary>
        /// <param name="iAttachmentID"></param>
        /// <returns></returns>
        public bool Remove(int iAttachmentID)
        {
            try
            {
                bool bIsSuccessful = false;

                MqEventLog.LogInformation("Removing attachment " + iAttachmentID + " from parent " + 
                                          m_iParentID.ToString(), MqEventLog.EventLogLevel.Verbose);

                //Create a new sub record to remove the attachment.
                CMqSubRecord oSubRec = new CMqSubRecord();

                IMqCenApp oIMqCenApp = (IMqCenApp)m_oCenSession.Session;

                oSubRec.Init(m_iParentID, m_oMainAttachmentsFld, oIMqCenApp,
                                m_oVNProject.MqProject, m_oVNProject.MqProject.Fields,
                                (MqCenInt.IMqSecurityContext)oIMqCenApp.Authenticator);

                // Unlike Add, a failed DELETE is logged only at verbose level.
                if (oSubRec.DELETE(iAttachmentID))
                {
                    bIsSuccessful = true;
                }
                else
                {
                    MqEventLog.LogInformation("Attachment " + iAttachmentID + " was not deleted from " + 
                             m_iParentID.ToString(), MqEventLog.EventLogLevel.Verbose);
                }
                return bIsSuccessful;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets a list of attachments as XML
        /// </summary>
        /// <returns></returns>
        public string GetListXML(string xmlTemplatePath)
        {
            try
            {
                CMqSQLFieldCol oSQLFlds = null;
                // The field list is passed by ref so that GetListDataTable can fill it to match
                // the table it returns; both go to the XML generator.
                DataTable dtAttachments = GetListDataTable(ref oSQLFlds);

                // The file is reread only when the path differs from the cached one; two calls
                // with the same path read it once.
                if (m_strXMLPath != xmlTemplatePath)
                {
                    using (StreamReader xmlFile = new StreamReader(xmlTemplatePath))
                    {
                        m_strXMLContent = xmlFile.ReadToEnd();
                    }
                    // The path is recorded only after a successful read, so a failed read keeps
                    // the old cache and is retried on the next call.
                    m_strXMLPath = xmlTemplatePath;
                }
               
                VNDataTableToXML oVNDataTableToXML = new VNDataTableToXML(xmlTemplatePath, m_oVNProject);
                // The cached text is passed in, so the generator does not read the file again.
                return oVNDataTableToXML.GenerateXML(dtAttachments, oSQLFlds, m_strXMLContent);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        }

        private string FormatUploadURL(string sFile, string sURL )
        {
            // File name, upload folder and project ID go into the link as escaped query values;
            // for example file "a b.pdf" in folder "Docs\12" gives FN=a%20b.pdf&FP=Docs%5C12.
            string sReturn = "ViewFile.asp?FN=" + Uri.EscapeDataString(sFile) + 
                      "&FP=" + Uri.EscapeDataString(GetUploadFolder()) + "&Proj=" + Uri.EscapeDataString(m_oVNProject.MqProject.ProjectID.ToString());

            
            return sReturn;
        }

        private string GetUploadFolder()
        {
            // For example, caption "Files: Main" with parent 42 gives "Files_ Main\42".
            return EscapeFolderName(m_oMainAttachmentsFld.OriginalFieldCaption) + "\\" + ParentID;
        }

        public string UploadPath
        {
            get
            {
                return Path.Combine(m_strUploadedFilesRoot, GetUploadFolder());
            }
        }

        private string EscapeFolderName(string strFolderName)
        {
            // Each character that Windows forbids in file names is replaced by an underscore, one
            // kind at a time; "A/B?" becomes "A_B_".
            string[] restrictedChars = new string[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };

            for (int i = 0; i < restrictedChars.Length; i++)
            {
                strFolderName = strFolderName.Replace(restrictedChars[i], "_");
            }

            return strFolderName;
        }

        private int GetAttachmentCategory()
        {
            int iCategoryNum = 0;
            // The category number is parsed from the field's Where text; TryParse leaves 0 on
            // failure, so "3" gives 3 while "x" or an empty Where gives 0.
            if (m_oMainAttachmentsFld.Where != "")
            {
                Int32.TryParse(m_oMainAttachmentsFld.Where, out iCategoryNum);
            }
            return iCategoryNum;
        }
    }
}
