using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelraVan.Tests
{
    /// <summary>
    /// The sample installation (example/census), copied to a new temporary folder for each test.
    /// </summary>
    internal static class Census
    {
        public static string CopyInstallation()
        {
            string sSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "census");
            string sTarget = Path.Combine(Path.GetTempPath(), "census-" + Guid.NewGuid().ToString("N"));
            foreach (string sFile in Directory.GetFiles(sSource, "*", SearchOption.AllDirectories))
            {
                string sCopy = Path.Combine(sTarget, sFile.Substring(sSource.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
                File.Copy(sFile, sCopy);
            }
            return sTarget;
        }

        /// <summary>
        /// A session signed in as the user on a new copy of the installation, as a desktop host opens it.
        /// </summary>
        public static MqCensusSessionCore Open(string sUserName = "jsmith")
        {
            MqCensusSessionCore oCore = new MqCensusSessionCore();
            Assert.True(oCore.GetDesktopSessionAlreadyLoggedOn(sUserName, CopyInstallation()));
            return oCore;
        }

        public static MqCensusSessionCore OpenHelpdesk(string sUserName = "jsmith")
        {
            MqCensusSessionCore oCore = Open(sUserName);
            oCore.OpenProject("Helpdesk");
            return oCore;
        }

        /// <summary>
        /// Gives HttpContext.Current a request and a session, as an ASP.NET page has.
        /// </summary>
        public static HttpSessionState StartAspNetRequest()
        {
            // Mono reads Trace's configuration on first use, and fails to while HttpContext.Current is set.
            System.Diagnostics.Trace.Listeners.ToString();
            HttpContext oContext = new HttpContext(new HttpRequest("", "http://localhost/vd/page.aspx", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(oContext, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = oContext;
            return oContext.Session;
        }
    }
}
