/*
 * Tests opening sessions: sessions shared through an ASP.NET session, sessions signed with a
 * per-minute signature, desktop sign-in, projects and the session kept in SessionResources. Tests
 * that set HttpContext.Current or SessionResources rely on Dispose to reset them, as both are
 * static and tests run one at a time.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Xunit;

namespace WelraVan.Tests
{
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Runs after each test, so static state left by one test does not leak into the next.
        /// </summary>
        public void Dispose()
        {
            HttpContext.Current = null;
            SessionResources.CensusSession = null;
        }

        private static string Signature(int iMinutesAgo, string sParams = "")
        {
            // The text is the parameters followed by the local time to the minute, so a signature
            // matches only within that minute.
            string sPlain = sParams + DateTime.Now.AddMinutes(-iMinutesAgo).ToString("yyyyMMddHHmm");
            string sEncrypted = new Mqsysutils40.CMqStringManipulation().MqEncrypt(ref sPlain);
            // The encrypted text is hashed with MD5 and lower-cased, as the session code expects.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(sEncrypted, "MD5").ToLower();
        }

        [Fact]
        public void AspNetSessionIsSharedThroughTheSessionAndClosed()
        {
            string sSessionFile = Path.Combine(Census.CopyInstallation(), "census.xml");
            HttpSessionState oSession = Census.StartAspNetRequest();
            MqCensusSessionCore oCore = new MqCensusSessionCore();
            oCore.OpenSession("nobody", "", sSessionFile, oSession);
            // An unknown user leaves no session behind.
            Assert.False(oCore.DoesSessionExist());
            oCore.OpenSession("jsmith", "", sSessionFile, oSession);

            Assert.True(oCore.DoesSessionExist());
            // Built from only a user name, this core finds the session that OpenSession stored in
            // the ASP.NET session.
            MqCensusSessionCore oPage = new MqCensusSessionCore("jsmith");
            Assert.Equal("jsmith", oPage.GetUserName());
            Assert.Equal(2, oPage.GetUserID());

            oCore.CloseSession();
            Assert.Null(oCore.GetUserName());
        }

        [Fact]
        public void SignedSessionOpensForThisMinuteOnly()
        {
            string sSessionFile = Path.Combine(Census.CopyInstallation(), "census.xml");
            Census.StartAspNetRequest();
            MqCensusSessionCore oCore = new MqCensusSessionCore();

            // This overload takes the signature second and the session file fourth.
            oCore.OpenSession("mjones", Signature(0), null, sSessionFile);
            Assert.Equal("mjones", oCore.GetUserName());
            Assert.True(oCore.DoesSessionExist());

            // A signature made five minutes ago is refused with this exception message.
            Exception oEx = Assert.Throws<Exception>(() => new MqCensusSessionCore().OpenSession("mjones", Signature(5), null, sSessionFile));
            Assert.Equal("Signature invalid", oEx.Message);
            // Parameters are concatenated in order, so "ab" matches {"a", "b"} but not {"a", "c"}.
            Assert.True(MqSignature.VerifySignature(Signature(0, "ab"), null, true, true, new[] { "a", "b" }));
            Assert.False(MqSignature.VerifySignature(Signature(0, "ab"), null, true, true, new[] { "a", "c" }));
        }

        [Fact]
        public void UnknownUserIsRefused()
        {
            Assert.False(new MqCensusSessionCore().GetDesktopSessionAlreadyLoggedOn("nobody", Census.CopyInstallation()));
        }

        [Fact]
        public void SignedInUserHasNameIDAndRealm()
        {
            MqCensusSessionCore oCore = Census.Open("jsmith");

            Assert.Equal("jsmith", oCore.GetUserName());
            Assert.Equal(2, oCore.GetUserID());
            Assert.Equal("North", oCore.GetRealm());
        }

        [Fact]
        public void ProjectsOpenOnTheirStores()
        {
            MqCensusSessionCore oCore = Census.Open();

            VNProject oHelpdesk = oCore.OpenProject("Helpdesk");
            Assert.Equal("tblDts", oHelpdesk.MainDataTable);
            Assert.Equal(3, oHelpdesk.ExecuteQuery("SELECT * FROM [tblDts]").Tables[0].Rows.Count);

            VNProject oUsers = oCore.Projects.GetUsersProject();
            Assert.Equal("tblUser", oUsers.MainDataTable);
            // An unknown project ID gives null rather than an exception.
            Assert.Null(oCore.Projects.Get(99));
        }

        [Fact]
        public void DesktopSessionIsKeptForLaterCalls()
        {
            string sFolder = Census.CopyInstallation();

            Assert.True(SessionResources.GetDesktopSession("admin", sFolder));
            MqCensusSessionCore oShared = SessionResources.CensusSession;
            Assert.Equal("admin", oShared.GetUserName());
            // A second call for the same user keeps the same object.
            Assert.True(SessionResources.GetDesktopSession("admin", sFolder));
            Assert.Same(oShared, SessionResources.CensusSession);
            // A call for another user replaces the kept session.
            Assert.True(SessionResources.GetSession("jsmith"));
            Assert.NotSame(oShared, SessionResources.CensusSession);
        }
    }
}
