/*
 * Tests the attachment list of one field and parent record on the Helpdesk project. AttachmentsOf
 * binds a collection to a field and a parent ID, and Attachment builds linked or uploaded entries.
 * GetListXML fills a template file once per attachment, and the results show how adding, removing
 * and matching depend on both the parent and the field.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace WelraVan.Tests
{
    public class AttachmentTests
    {
        /// <summary>
        /// Each Mq:FieldVal tag is replaced by that attachment's ID, category, name or URL, and the
        /// filled copies are joined with no separator.
        /// </summary>
        private const string TEMPLATE = "<a id=\"<Mq:FieldVal>Attachment - ID</Mq:FieldVal>\" category=\"<Mq:FieldVal>Attachment - Category</Mq:FieldVal>\">" +
                                        "<Mq:FieldVal>Attachments</Mq:FieldVal>|<Mq:FieldVal>Attachment - URL</Mq:FieldVal></a>";
        private readonly MqCensusSessionCore m_oCore = Census.OpenHelpdesk();

        private VNDtsAttachments AttachmentsOf(int iParentID, string sField = "Attachments")
        {
            VNDtsAttachments oAttachments = new VNDtsAttachments();
            oAttachments.InitCOM(m_oCore.CenSessionApp, m_oCore.CurrentProject.MqProject,
                                 m_oCore.CurrentProject.MqProject.Fields.First(f => f.OriginalFieldCaption == sField));
            // UploadPath is built from this root, the field caption, a backslash and the parent
            // ID: "/srv/files" and "Attachments\1".
            oAttachments.UploadedFilesRoot = "/srv/files";
            oAttachments.ParentID = iParentID;
            return oAttachments;
        }

        private static string TemplateFile()
        {
            // GetTempFileName creates an empty file, which is then overwritten with the template.
            string sTemplate = Path.GetTempFileName();
            File.WriteAllText(sTemplate, TEMPLATE);
            return sTemplate;
        }

        private VNAttachment Attachment(string sName, string sURL, AttachmentSource eSource)
        {
            VNAttachment oAttachment = new VNAttachment();
            oAttachment.InitCOM(m_oCore.CurrentProject.MqProject.Fields);
            oAttachment.Name = sName;
            oAttachment.URL = sURL;
            oAttachment.Source = eSource;
            return oAttachment;
        }

        [Fact]
        public void AttachmentsAreAddedListedAndRemoved()
        {
            VNDtsAttachments oAttachments = AttachmentsOf(1);
            string sTemplate = TemplateFile();

            Assert.True(oAttachments.Add(Attachment("Manual & notes", "http://docs/manual.pdf", AttachmentSource.Linked)));
            Assert.True(oAttachments.Add(Attachment("photo 1.png", "photo 1.png", AttachmentSource.Uploaded)));

            // IDs follow the order of adding, and both entries have category 2. Text is
            // XML-escaped (& becomes &amp;). An uploaded file links to ViewFile.asp with FN the
            // escaped name (space becomes %20), FP the escaped folder (backslash becomes %5C) and
            // Proj 2.
            Assert.Equal("<a id=\"1\" category=\"2\">Manual &amp; notes|http://docs/manual.pdf</a>" +
                         "<a id=\"2\" category=\"2\">photo 1.png|ViewFile.asp?FN=photo%201.png&amp;FP=Attachments%5C1&amp;Proj=2</a>",
                         oAttachments.GetListXML(sTemplate));
            Assert.Equal(Path.Combine("/srv/files", "Attachments\\1"), oAttachments.UploadPath);

            Assert.True(oAttachments.Remove(1));
            // Attachment 2 belongs to parent 1, so a collection for parent 2 cannot remove it.
            Assert.False(AttachmentsOf(2).Remove(2));
            Assert.StartsWith("<a id=\"2\"", oAttachments.GetListXML(sTemplate));
            // A parent with no attachments renders as an empty string, not as an empty wrapper.
            Assert.Equal("", AttachmentsOf(3).GetListXML(sTemplate));
        }

        [Fact]
        public void ExistsAndListMatchTheParentAndTheField()
        {
            VNDtsAttachments oAttachments = AttachmentsOf(1);
            oAttachments.Add(Attachment("Manual", "http://docs/manual.pdf", AttachmentSource.Linked));

            Assert.True(oAttachments.Exists(Attachment("Manual", "http://docs/manual.pdf", AttachmentSource.Linked)));
            // Exists needs the name and the URL to match; a different URL alone fails.
            Assert.False(oAttachments.Exists(Attachment("Manual", "http://docs/manual-2.pdf", AttachmentSource.Linked)));
            Assert.False(AttachmentsOf(2).Exists(Attachment("Manual", "http://docs/manual.pdf", AttachmentSource.Linked)));

            // a second attachments field, of category 3, with the project opened again to read it
            m_oCore.CurrentProject.GetDataStore(VNProject.DataStoreType.cenDef).ExecuteQuery("INSERT INTO [tblFieldDefs] " +
                "([nID], [tColumn], [tTable], [tGlobalID], [nRelationship], [nTableDS], [tWhere]) VALUES (46, 'tName', 'tblAttachments', 'Screenshots', 2, 32, '3')");
            m_oCore.CloseProject();
            m_oCore.OpenProject("Helpdesk");
            // The Screenshots field reads category 3, so the category 2 attachment on the same
            // parent 1 is neither found nor listed.
            VNDtsAttachments oScreenshots = AttachmentsOf(1, "Screenshots");
            Assert.False(oScreenshots.Exists(Attachment("Manual", "http://docs/manual.pdf", AttachmentSource.Linked)));
            Assert.Equal("", oScreenshots.GetListXML(TemplateFile()));
        }
    }
}
