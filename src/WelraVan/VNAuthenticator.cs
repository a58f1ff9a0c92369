/*
 * Gates page access. A request passes when the session already holds a CensusSessionCore object,
 * or when a user name or token can be read from cookies or the query string; otherwise the
 * response is redirected to a sign-in URL.
 */
using System;
using VNDBUtils;
using MqUtilsNET;
using System.Web;
using ASPTypeLibrary;

namespace WelraVan
{
    internal class VNAuthenticator
    {
        public static bool Authorize(string sAuthURL, string sRedirURL, Response oResponse, Session oSession, Request oRequest)
        {
            try
            {
                // this module should help authenticate all of VNAuthenticator pages if they did not already logged in

                bool bContinue = true;
                string sUserName = "", sUserToken = "";
                if (oSession["CensusSessionCore"] == null)
                {
                    GetAuthenticationParams(oRequest, ref sUserName, ref sUserToken);

                    MqEventLog.LogInformation(
                        "Authorize - sUser=" + sUserName + "; sToken=" + (string.IsNullOrEmpty(sUserToken) ? "" : "****"),
                        MqEventLog.EventLogLevel.H);

                    // Redirects only when both values are empty, passing the return address as rd,
                    // so "/a b" is sent as "%2Fa%20b". Any exception yields false.
                    if (sUserName == "" && sUserToken == "")
                    {
                        oResponse.Redirect(sAuthURL + "?rd=" + Uri.EscapeDataString (sRedirURL));
                        bContinue = false;
                    }
                }
                return bContinue;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        public static bool GetAuthenticationParams(Request oRequest, ref string sUser, ref string sToken)
        {
            try
            {
                sUser = VNWebUtils.GetCookieVariable("UserAccessName", oRequest);
                sToken = VNWebUtils.GetCookieVariable("UserAccessToken", oRequest);

                // The query string is read only when both cookies are empty; if either cookie has
                // a value, the query string is ignored.
                if ((sUser == "") && (sToken == ""))
                {
                    sUser = VNWebUtils.GetQueryStringVariable("UserAccessName", oRequest);
                    sToken = VNWebUtils.GetQueryStringVariable("UserAccessToken", oRequest);
                }

                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }
    }
}
