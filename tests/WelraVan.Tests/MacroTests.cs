/*
 * Tests BuiltInMacro on Helpdesk sessions: which names count as built in, and what each expands to
 * for record 1. Expand sets Name before each call, so one macro object serves several names in
 * turn.
 */
using System;
using ADODB;
using MqSQL10;
using Xunit;

namespace WelraVan.Tests
{
    public class MacroTests
    {
        /// <summary>
        /// Expand takes its arguments by ref, so the record ID and the null expression and history
        /// are passed through locals.
        /// </summary>
        private static object Expand(BuiltInMacro oMacro, string sMacro, int iRecordID)
        {
            oMacro.Name = sMacro;
            CMqExpression oExpression = null;
            Recordset oHistory = null;
            return oMacro.Expand(ref iRecordID, ref oExpression, ref oHistory);
        }

        [Fact]
        public void SevenMacrosExpandForTheCurrentRecord()
        {
            BuiltInMacro oMacro = new BuiltInMacro();
            oMacro.Init(Census.OpenHelpdesk().CenSessionApp);

            Assert.True(oMacro.IsBuiltInMacro("<Group Members:Support>"));
            // Group members come back as a ";"-joined string, while the person lookups below
            // return integer IDs.
            Assert.Equal("1;2", Expand(oMacro, "<Group Members:Support>", 1));
            Assert.Equal(1, Expand(oMacro, "<Supervisor of:Originator>", 1));
            Assert.Equal(3, Expand(oMacro, "<Teacher of:Originator>", 1));
            Assert.Equal("parent.smith@example.org", Expand(oMacro, "<Parent Email of:Originator>", 1));
            Assert.Equal("Pat Smith", Expand(oMacro, "<Parent Name of:Originator>", 1));
            Assert.Equal(3, Expand(oMacro, "<Job Title:Teacher>", 1));
            // The result is a yyyy-MM-dd string, counted from today.
            Assert.Equal(DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"), Expand(oMacro, "<Days from now:3>", 1));
        }

        [Fact]
        public void FieldWithoutRelationshipIsReadByTheRecordID()
        {
            MqCensusSessionCore oCore = Census.OpenHelpdesk();
            // Relationship 0 is set on field definition 3, and the project is reopened so the
            // change is read.
            oCore.CurrentProject.GetDataStore(VNProject.DataStoreType.cenDef).ExecuteQuery("UPDATE [tblFieldDefs] SET [nRelationship] = 0 WHERE [nID] = 3");
            oCore.CloseProject();
            oCore.OpenProject("Helpdesk");
            BuiltInMacro oMacro = new BuiltInMacro();
            oMacro.Init(oCore.CenSessionApp);

            // The same answer as with the relationship, 1, is expected.
            Assert.Equal(1, Expand(oMacro, "<Supervisor of:Originator>", 1));
        }

        [Fact]
        public void OtherMacroNamesAreNotBuiltIn()
        {
            BuiltInMacro oMacro = new BuiltInMacro();
            oMacro.Init(Census.OpenHelpdesk().CenSessionApp);

            // Only the listed names are built in; an unknown name in angle brackets is not.
            Assert.False(oMacro.IsBuiltInMacro("<Manager of:Originator>"));
            // Without angle brackets even a known name is not recognised.
            Assert.False(oMacro.IsBuiltInMacro("Group Members:Support"));
            // Expanding a name that is not built in gives an empty string.
            Assert.Equal("", Expand(oMacro, "<Manager of:Originator>", 1));
        }
    }
}
