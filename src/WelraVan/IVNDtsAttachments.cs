/*
 * Contract for an attachment collection under a parent ID. InitCOM takes an application, a project
 * and a main attachments field. Attachments can be added, removed by ID, checked for existence and
 * listed as XML from a template path.
 */
using System.Runtime.InteropServices;
using MqDBTools404;

namespace WelraVan
{
	/// <summary>
	/// Defines operations for a collection of attachments.
	/// </summary>
	[GuidAttribute("ED5F38C4-EEE1-450C-863B-9D46359A7312")]
    public interface IVNDtsAttachments
	{
        void InitCOM(MqCenX20.IMqCenApp oCenApp, MqCenX20.CMqProject oProject, CMqField oMainAttachmentsFld);

		bool Add(VNAttachment oAttachmentToAdd);

		bool Remove(int iAttachmentID);

		string UploadedFilesRoot
		{ set; }

		string GetListXML(string xmlTemplatePath);

        bool Exists(VNAttachment oAttachment);

        int ParentID
        {
            get;
            set;
        }

        string UploadPath
        {
            get;
        }
    }
}
