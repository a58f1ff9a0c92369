/*
 * Tests web sign-on through GetAuthorizedSession. Each test builds requests for a page URL on a
 * fresh copy of the installation, with the user name and token sent either as cookies or in the
 * query string. A token made from a request for the same URL without credentials is then accepted.
 * The tests check the returned session and its project, and the redirect written to the Response
 * when sign-on is needed.
 */
using System;
using System.Collections.Generic;
using ASPTypeLibrary;
using Xunit;

namespace WelraVan.Tests
{
    public class AspSignOnTests
    {
        private const string AUTH_URL = "http://auth/signon.asp";
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own copy of the installation.
        /// </summary>
        private readonly string m_sFolder = Census.CopyInstallation();

        private Request PageRequest(string sURL, Dictionary<string, string> oCookies = null)
        {
            // APPL_PHYSICAL_PATH points the sign-on code at this test's copied installation.
            return new Request(sURL, oCookies, new Dictionary<string, string> { { "REMOTE_ADDR", "10.0.0.7" }, { "APPL_PHYSICAL_PATH", m_sFolder } });
        }

        private static string TokenFor(Request oRequest)
        {
            return new VNTokenMgr().Generate(oRequest);
        }

        [Fact]
        public void SignedInUserGetsASessionOnTheProjectOfThePath()
        {
            const string URL = "http://host/vd/Helpdesk_All/censusmain.asp";
            Request oRequest = PageRequest(URL, new Dictionary<string, string>
                { { "UserAccessName", "jsmith" }, { "UserAccessToken", TokenFor(PageRequest(URL)) } });
            Response oResponse = new Response();

            MqCensusSessionCore oCore = new VNCenSessCoreMgr().GetAuthorizedSession(AUTH_URL, "", true, new Session(), oResponse, oRequest);

            Assert.Equal("jsmith", oCore.GetUserName());
            // The project comes from the path segment before the underscore: "Helpdesk_All" gives
            // "Helpdesk".
            Assert.Equal("Helpdesk", oCore.CurrentProject.Name);
            Assert.Null(oResponse.RedirectedTo);
        }

        [Fact]
        public void SignOnReadsTheQueryStringRedirectsWithoutCredentialsAndRefusesAWrongToken()
        {
            const string URL = "http://host/vd/Users_All/page.asp";
            string sToken = TokenFor(PageRequest(URL));
            VNCenSessCoreMgr oMgr = new VNCenSessCoreMgr();

            Response oResponse = new Response();
            // Without credentials the call returns null and redirects to the sign-on page. rd
            // carries the escaped full URL with its explicit port 80 and its query string, so
            // "?a=1&b=2" survives the round trip.
            Assert.Null(oMgr.GetAuthorizedSession(AUTH_URL, "", false, new Session(), oResponse, PageRequest(URL + "?a=1&b=2")));
            Assert.Equal(AUTH_URL + "?rd=" + Uri.EscapeDataString("http://host:80/vd/Users_All/page.asp?a=1&b=2"), oResponse.RedirectedTo);

            MqCensusSessionCore oCore = oMgr.GetAuthorizedSession(AUTH_URL, "", true, new Session(), new Response(),
                PageRequest(URL + "?UserAccessName=nobody&UserAccessName=mjones&UserAccessToken=" + sToken));
            Assert.Equal("mjones", oCore.GetUserName());
            Assert.Equal("Users", oCore.CurrentProject.Name);

            oResponse = new Response();
            // A token that does not match gives null but, unlike missing credentials, no redirect.
            Assert.Null(oMgr.GetAuthorizedSession(AUTH_URL, "", false, new Session(), oResponse,
                PageRequest(URL + "?UserAccessName=mjones&UserAccessToken=0123456789ABCDEF0123456789ABCDEF")));
            Assert.Null(oResponse.RedirectedTo);

            Session oSession = new Session();
            // A core already stored under "CensusSessionCore" is returned as is, even for a
            // request with no credentials.
            oSession["CensusSessionCore"] = oCore;
            Assert.Same(oCore, oMgr.GetAuthorizedSession(AUTH_URL, "", false, oSession, new Response(), PageRequest(URL)));
        }
    }
}
