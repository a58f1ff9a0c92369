/*
 * Keeps one process-wide set of Census objects in static fields: the app, the current session and
 * the cached GSuiteCredentials. GetSession and GetDesktopSession reuse the stored session when it
 * already belongs to the requested user and otherwise replace it, all under a shared lock so that
 * concurrent callers do not both create one.
 */
using Entities.Common;
using MqCenX20;
using System;

namespace WelraVan
{
    public static class SessionResources
    {
        private static IMqCenApp _CenApp = null;
        private static MqCensusSessionCore _CensusSession = null;
        private static GSuiteCredentials _GSuiteCredentials = null;
        /// <summary>
        /// Guards only the check-and-replace in the two Get methods; the property setters bypass
        /// it.
        /// </summary>
        private static readonly object _Lock = new object();

        public static IMqCenApp CenApp
        {
            get { return _CenApp; }
            set { _CenApp = value; }
        }

        public static MqCensusSessionCore CensusSession
        {
            get { return _CensusSession; }
            set { _CensusSession = value; }
        }

        public static GSuiteCredentials GSuiteCredentials
        {
            get { return _GSuiteCredentials; }
            set { _GSuiteCredentials = value; }
        }

        public static bool GetSession(string userName)
        {
            bool _return = false;
            try
            {
                lock (_Lock)
                {
                    if (!IsSessionOf(userName))
                    {
                        SessionResources.CensusSession = new MqCensusSessionCore(userName);
                    }
                }

                // Returns true whenever no exception escapes; a failure in the session constructor
                // propagates to the caller.
                _return = true;
            }
            catch (Exception)
            {
                throw;
            }

            return _return;
        }

        public static bool GetDesktopSession(string userName, string sCenInfoPath)
        {
            bool _return = false;
            try
            {
                lock (_Lock)
                {
                    if (!IsSessionOf(userName))
                    {
                        // The new session is stored before the logon call, so if that call throws,
                        // CensusSession still holds the new object.
                        SessionResources.CensusSession = new MqCensusSessionCore();
                        SessionResources.CensusSession.GetDesktopSessionAlreadyLoggedOn(userName, sCenInfoPath);
                    }
                }

                _return = true;
            }
            catch (Exception)
            {
                throw;
            }

            return _return;
        }

        /// <summary>
        /// whether the kept session is signed in as that user
        /// </summary>
        private static bool IsSessionOf(string userName)
        {
            // False for no session, a session without CenSessionApp, or a different user name (an
            // ordinal, case-sensitive compare), and any of these makes the caller build a new
            // session.
            return SessionResources.CensusSession != null && SessionResources.CensusSession.CenSessionApp != null &&
                   SessionResources.CensusSession.GetUserName() == userName;
        }
    }
}
