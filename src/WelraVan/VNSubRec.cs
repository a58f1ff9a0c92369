/*
 * Wraps one sub-record of a base record in a CMqSubRecord. It is set up against the application's
 * current project, that project's fields and the application's authenticator, which is used as
 * security context. Add, Delete and Copy forward to that object. Delete and Copy act on the ID
 * given to the constructor.
 */
using System.Web;

namespace WelraVan
{
    class VNSubRec
    {
        #region members
        int m_iBaseRecID;
        int m_iID;

        MqCenX20.CMqSubRecord m_oSubRec;
        #endregion

        #region constructor
        public VNSubRec(MqCenX20.IMqCenApp objCenApp, MqDBTools404.CMqField oSubRecField, int iBaseRecID, int iID)
        {
            m_iBaseRecID = iBaseRecID;
            m_iID = iID;

            m_oSubRec = new MqCenX20.CMqSubRecord();
            m_oSubRec.Init(m_iBaseRecID, oSubRecField,
                objCenApp,
                objCenApp.CurrentProject,
                objCenApp.CurrentProject.Fields,
                (MqCenInt.IMqSecurityContext)objCenApp.Authenticator);
        }
        #endregion

        public int BaseRecordID
        {
            get
            {
                return m_iBaseRecID;
            }
        }

        public int ID
        {
            get
            {
                return m_iID;
            }
        }

        public int Add(string sRecInfo)
        {
            return m_oSubRec.Add(sRecInfo, null, 0, false);
        }

        public bool Delete()
        {
            return m_oSubRec.DELETE(m_iID);
        }

        public int Copy(int iNewBaseRecID)
        {
            MqCenInt.IMqSubRecord oIMqSubRec = (MqCenInt.IMqSubRecord)m_oSubRec;
            // Copy goes through the IMqSubRecord interface and passes Missing.Value for the last
            // argument; the COM result is returned unchanged.
            return oIMqSubRec.Copy(iNewBaseRecID, m_iID, System.Reflection.Missing.Value);
        }
    }
}
