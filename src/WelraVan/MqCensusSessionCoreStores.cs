using System;
using System.Web;
using MqCenX20;
using MqDBTools404;
using VNDBUtils;

namespace WelraVan
{
    public partial class MqCensusSessionCore
    {
        /// <summary>
        /// keeps the user name and uses the ASP.NET session's active Census session when there is one
        /// </summary>
        public MqCensusSessionCore(string userName)
        {
            _sUserName = userName;
            if (HttpContext.Current != null && HttpContext.Current.Session != null && DoesSessionExist())
            {
                UseActiveSession();
            }
            Init();
        }

        /// <summary>
        /// opens a session for a user who is already signed in, on the session file that
        /// CenInfoSession.xml in the folder names
        /// </summary>
        public bool GetDesktopSessionAlreadyLoggedOn(string userName, string sCenInfoPath)
        {
            return OpenSession(userName, "", GetCenSessionPath(sCenInfoPath), (int)WelraVanInt.CENSUS_LOGON.LOGON_ANON_ALLOW_GUEST);
        }

        /// <summary>
        /// the session's data store of that type
        /// </summary>
        public VNDataStore DataStore(VNProject.DataStoreType dsType)
        {
            return new VNDataStore(m_MqCenApp.DataStores.GetDataStoreByType((int)dsType));
        }

        public VNDataStore GetUsersDataStore()
        {
            return DataStore(VNProject.DataStoreType.cenUsers);
        }

        public VNDataStore GetLicensesDataStore()
        {
            return DataStore(VNProject.DataStoreType.cenLicenses);
        }

        public string GetUsersAndContactsConnectionString()
        {
            return ((CMqDataStore)GetUsersDataStore().MQDataStore).ConnectionString();
        }

        public string GetCensusWebConnectionString()
        {
            return ((CMqDataStore)DataStore(VNProject.DataStoreType.cenWeb).MQDataStore).ConnectionString();
        }

        public string GetCensusLicensesConnectionString()
        {
            return ((CMqDataStore)GetLicensesDataStore().MQDataStore).ConnectionString();
        }

        /// <summary>
        /// the name of the session's project with that ID, "" when there is none
        /// </summary>
        public string GetProjectName(int iProjectID)
        {
            foreach (CMqProject oProject in m_MqCenApp.Projects.ItemsArray())
            {
                if (oProject.ProjectID == iProjectID)
                {
                    return oProject.ProjectName;
                }
            }
            return "";
        }
    }
}
