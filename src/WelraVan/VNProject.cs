/*
 * Wraps a loaded CMqProject together with its session, exposing its name, template, data stores
 * and records. Data access goes through GetDataStore with a DataStoreType. Queries and the
 * provider type always use the cenDat store. Records is created on first use and then reused.
 */
using System;
using System.Data;

namespace WelraVan
{
    public partial class VNProject
    {
        /// <summary>
        /// Selects a data store for GetDataStore; DataStore(int) casts its argument to this type
        /// without checking, so any int reaches GetDataStore.
        /// </summary>
        public enum DataStoreType : int
        {
            cenClientDB = 1,
            cenAdmin    = 2,
            cenLibrary  = 4,
            cenLicenses = 8,
            cenUsers    = 16,
            cenDat      = 32,
            cenDef      = 64,
            cenUsr      = 128,
            cenWeb      = 256,
            cenSystemDB = 512,
            cenAssetsDat = 2048,
            cenDiscAppsDat = 2049,
            cenInstallationsDat = 2051,
            cenLicensesDat = 16385,
            cenPurchasesDat = 8194,
            cenSecuredDB = 65536,
            cenAuth = 131072,
        };

        private MqCenX20.CMqProject         m_oMqProject;
        private MqCensusSessionCore         m_oCenSession;
        private DtsRecordCollection         m_oDtsRecs;
        private VNDBUtils.FieldCollection   m_oFields;

        public VNProject(MqCenX20.CMqProject oProject, MqCensusSessionCore oCenSession)
        {
            m_oMqProject = oProject;
            m_oCenSession = oCenSession;
        }
        public MqCenX20.CMqProject MqProject
        {
            get
            {
                return m_oMqProject;
            }
        }

        public void Close()
        {
            m_oMqProject.CloseProject();
        }

		/// <summary>
		/// The SQL dialect is taken from the cenDat store alone; MqQueryEngine uses it to pick the
		/// Jet or SQL Server text for custom queries.
		/// </summary>
		public MqDBTools404.cenProviderType GetDataProvider()
		{
			return (MqDBTools404.cenProviderType)GetDataStore(DataStoreType.cenDat).ProviderType;
		}


        public String Name
        {
            get
            {
                return m_oMqProject.ProjectName;
            }
        }
		
		public MqDBTools404.CMqDataStoreCollection DataStores
		{
			get
			{
                return m_oMqProject.GetAllDataStores();
			}
		}

        public VNDBUtils.VNDataStore DataStore(int dsType)
        {
            return GetDataStore((DataStoreType)dsType);
        }
		
		public VNDBUtils.VNDataStore DataStore(DataStoreType dsType)
		{
            return GetDataStore(dsType);
		}

		public DataSet ExecuteQuery(string sSQLQuery)
		{
            return GetDataStore(DataStoreType.cenDat).ExecuteQuery(sSQLQuery);
        }

        /// <summary>
        /// Built once, on first read, with this project and its session; later reads return the
        /// same collection.
        /// </summary>
        public DtsRecordCollection Records
        {
            get
            {
                if (m_oDtsRecs == null)
                    m_oDtsRecs = new DtsRecordCollection(m_oCenSession, this);
                return m_oDtsRecs;
            }
        }

        /// <summary>
        /// Makes the same Users-template test that MqQueryEngine uses when it picks the table for
        /// its summary filter.
        /// </summary>
        public string MainDataTable
        {
            get
            {
                string result = "tblDts";
                if (TemplateID == (int)ProjTemplate.Users)
                {
                    result = VNUser.TBL_USER;
                }

                return result;
            }
        }

	    public int TemplateID
	    {
	        get { return m_oMqProject.TemplateID; }
	    }

	}
}
