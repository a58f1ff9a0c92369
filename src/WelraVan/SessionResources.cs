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
                if (SessionResources.CensusSession == null)
                {
                    SessionResources.CensusSession = new MqCensusSessionCore(userName);
                }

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
                if (SessionResources.CensusSession == null)
                {
                    SessionResources.CensusSession = new MqCensusSessionCore();
                    SessionResources.CensusSession.GetDesktopSessionAlreadyLoggedOn(userName, sCenInfoPath);
                }

                _return = true;
            }
            catch (Exception)
            {
                throw;
            }

            return _return;
        }
    }
}
