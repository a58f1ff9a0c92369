/*
 * Tests settings and security helpers on copied installations: G Suite credentials read into
 * SessionResources, per-user options, widgets available to a user and their groups, password reset
 * tokens, and moving choice values to a new table. Dispose clears the static HttpContext and
 * credentials after each test.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Xunit;

namespace WelraVan.Tests
{
    public class SettingsTests : IDisposable
    {
        public void Dispose()
        {
            // Both are static and are set by the tests below, so they are cleared after each test.
            HttpContext.Current = null;
            SessionResources.GSuiteCredentials = null;
        }

        [Fact]
        public void GSuiteSettingsComeFromTheLicensesStore()
        {
            // The result is not returned; the settings are read through
            // SessionResources.GSuiteCredentials.
            new SettingsManager(Census.OpenHelpdesk().CenSessionApp).GetGSuiteSettings();

            Assert.Equal("C0123abcd", SessionResources.GSuiteCredentials.API_DirectoryCustomerId);
            Assert.Equal("key-470", SessionResources.GSuiteCredentials.API_DirectoryKEY);
        }

        [Fact]
        public void UserOptionIsSavedThenChangedForThatUserOnly()
        {
            MqCensusSessionCore oCore = Census.Open();
            MqUserOptions oOptions = new MqUserOptions(oCore);
            Assert.Equal("", oOptions.GetSettingValue(5, 2));

            // The first save for setting 7 below gets row ID 2, after this one.
            oOptions.SaveSettingValue(5, 2, "blue");
            oOptions.SaveSettingValue(7, 3, "list");
            Assert.Equal("blue", oOptions.GetSettingValue(5, 2));
            // Saving again overwrites the row, so the count below stays at 2.
            oOptions.SaveSettingValue(5, 2, "red");

            Assert.Equal("red", oOptions.GetSettingValue(5, 2));
            // The same setting read with a different second argument, 3, has no value.
            Assert.Equal("", oOptions.GetSettingValue(5, 3));
            Assert.Equal("2", oCore.GetUsersDataStore().ExecuteScalarList("SELECT [nID] FROM [tblOptions] WHERE [nSetting] = 7", ",", ""));
            Assert.Equal(2L, oCore.GetUsersDataStore().ExecuteScalar("SELECT COUNT(*) FROM [tblOptions]"));
        }

        [Fact]
        public void WidgetsAreThoseOfTheUserAndTheUsersGroups()
        {
            MqCensusSessionCore oCore = new MqCensusSessionCore();
            // The session is opened inside an ASP.NET request, so the core built from the user
            // name below can find it.
            oCore.OpenSession("jsmith", "", Path.Combine(Census.CopyInstallation(), "census.xml"), Census.StartAspNetRequest());

            string sSQL = new MqSecurityManager(new MqCensusSessionCore("jsmith")).GetAvailableObjectsSQL(MqSecurityManager.SecurityFeature.Widget);

            // ORDER BY is appended to the returned SQL, which therefore has to end in a clause
            // that allows this.
            DataTable oWidgets = oCore.GetUsersDataStore().ExecuteQuery(sSQL + " ORDER BY [nID]").Tables[0];
            Assert.Equal(new[] { "My open issues", "Support load" }, oWidgets.Rows.Cast<DataRow>().Select(r => (string)r["tName"]));
        }

        /// <summary>
        /// The token of that hour as VNPwdResetTokenMgr makes it with the key, or an MD5 of the same text without one.
        /// </summary>
        private static string TokenOf(int iUserID, string sEmail, int iHoursAgo, byte[] aKey)
        {
            // The text is the user ID, the e-mail address and the time stamp to the hour, so a
            // token made in the same hour is identical.
            byte[] aPlain = Encoding.UTF8.GetBytes(iUserID + sEmail + DateTime.Now.AddHours(-iHoursAgo).ToString("yyyyMMddHH"));
            // HMAC-SHA256 gives 32 bytes, which is 64 hex characters once the dashes are removed.
            return BitConverter.ToString(aKey == null ? MD5.Create().ComputeHash(aPlain) : new HMACSHA256(aKey).ComputeHash(aPlain)).Replace("-", "");
        }

        [Fact]
        public void PasswordResetTokenIsValidForItsUserFor24Hours()
        {
            MqCenX20.IMqCenApp oApp = Census.OpenHelpdesk().CenSessionApp;

            string sToken = VNPwdResetTokenMgr.Generate(2, oApp);
            byte[] aKey = File.ReadAllBytes(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WelraVan", "TokenKey"));

            Assert.Equal(64, sToken.Length);
            Assert.True(VNPwdResetTokenMgr.Validate(sToken, 2, oApp));
            Assert.False(VNPwdResetTokenMgr.Validate(sToken, 3, oApp));
            // A token made 24 hours ago is still valid; one made 25 hours ago is not.
            Assert.True(VNPwdResetTokenMgr.Validate(TokenOf(2, "jsmith@example.org", 24, aKey), 2, oApp));
            Assert.False(VNPwdResetTokenMgr.Validate(TokenOf(2, "jsmith@example.org", 25, aKey), 2, oApp));
            // An MD5 token of the same text is refused.
            Assert.False(VNPwdResetTokenMgr.Validate(TokenOf(2, "jsmith@example.org", 0, null), 2, oApp));
            // An unknown user ID gives an empty token.
            Assert.Equal("", VNPwdResetTokenMgr.Generate(99, oApp));
        }

        [Fact]
        public void ChoiceIDsMoveToTheTargetTableByNameAndUnmatchedStay()
        {
            VNProject oHelpdesk = Census.OpenHelpdesk().CurrentProject;
            DataTable oTarget = new DataTable("Priority levels");
            oTarget.Columns.Add("nID", typeof(int));
            oTarget.Columns.Add("tName", typeof(string));
            oTarget.Rows.Add(5, "Low");
            oTarget.Rows.Add(6, "Medium");
            oTarget.Rows.Add(7, "Urgent");

            // Values are matched by name against the target rows 5, 6 and 7.
            new ChoiceValuesMigrator(oHelpdesk).MigrateValues(oHelpdesk.Fields.GetField("Priority"), new VNDBUtils.ChoiceTable(oTarget));

            DataTable oRows = oHelpdesk.ExecuteQuery("SELECT [nPriority] FROM [tblDts] ORDER BY [nID]").Tables[0];
            // Record 1 keeps 1, as its name has no match in the target, and the other records move
            // to the IDs of the target rows with their names.
            Assert.Equal(new[] { 1, 5, 6 }, oRows.Rows.Cast<DataRow>().Select(r => (int)r["nPriority"]));
        }
    }
}
