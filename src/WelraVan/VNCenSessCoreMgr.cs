/*
 * Authorizes an ASP request and returns the census session core tied to it. GetAuthorizedSession
 * fills in a redirect URL from the current request when none is given, then asks VNAuthenticator
 * to authorize. Only after that does it call GetCenSessionCore, which reuses the object held under
 * the "CensusSessionCore" ASP session key or opens a new one for the request. When asked, it also
 * opens the project named in the request path. Every failure comes back as null, whether the
 * request is unauthorized, the session does not open or an exception is thrown, and exceptions are
 * logged.
 */
using System;
using ASPTypeLibrary;
using WelraVan;
using MqUtilsNET;
using System.Runtime.InteropServices;
using MqCenX20;

namespace WelraVan
{
    /// <summary>
    /// Manages authentication and the session object
    /// </summary>
    [ComVisible(true)]
    public class VNCenSessCoreMgr
    {
        /// <param name="sAuthURL">Authentication server URL</param>
        [ComVisible(true)]
        public MqCensusSessionCore GetAuthorizedSession(string sAuthURL, string sRedirURL, bool bOpenProjFromPath, Session oSession, Response oResponse, Request oRequest)
        {

            try
            {
                // Only the empty string triggers the default; a null redirect URL is passed on
                // unchanged.
                if (sRedirURL == "")
                {
                    sRedirURL = VNWebUtils.GetCurrentURL(oRequest);
                }

                MqEventLog.LogInformation("GetAuthorizedSession sRedirURL=" + sRedirURL, MqEventLog.EventLogLevel.cenLogDetailedDebug);
                if (VNAuthenticator.Authorize(sAuthURL, sRedirURL, oResponse, oSession, oRequest))
                {
                    MqEventLog.LogInformation("GetAuthorizedSession. Authorized.", MqEventLog.EventLogLevel.cenLogDetailedDebug);
                    MqCensusSessionCore oCenSession = GetCenSessionCore(oSession, oRequest);

                    // The project is opened only when requested and a session exists. A null
                    // CenSessionApp skips the step silently, and the session is still returned.
                    if ((bOpenProjFromPath) && (oCenSession != null))
                    {
                        IMqCenApp oApp = oCenSession.CenSessionApp;
                        if (oApp != null) {
                            string sProjectName = VNWebViewURL.GetProjNameFromPath(oRequest);
                            MqEventLog.LogInformation("GetAuthorizedSession sProjectName=" + sProjectName, MqEventLog.EventLogLevel.cenLogDetailedDebug);
                            // OpenProject takes both arguments by ref, so they must be held in
                            // local variables; forceLoad is passed as false.
                            object oProjectName = sProjectName;
                            Boolean forceLoad = false;
                            oApp.OpenProject(ref oProjectName, ref forceLoad);
                        }
                    }

                    return oCenSession;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return null;
            }
        }

        /// <summary>
        /// Will return stored sServer if it has already been estabished else will create a new permanent session instance
        /// </summary>
        private MqCensusSessionCore GetCenSessionCore(Session oSession, Request oRequest)
        {
            try
            {
                MqCensusSessionCore oCenSess;

                if (oSession["CensusSessionCore"] != null)
                {
                    oCenSess = (MqCensusSessionCore)oSession["CensusSessionCore"];
                }
                else
                {
                    oCenSess = new MqCensusSessionCore();
                    // A new session that fails to open yields null rather than a half-open object.
                    if (!oCenSess.OpenSession(oRequest))
                        oCenSess = null;
                }

                return oCenSess;
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return null;
            }
        }
    }
}
