/*
 * Builds a SELECT over the table behind a security feature, limited by the WHERE text that
 * CMqSecurityMgr returns for objects available in the active session. Only Widget is mapped; it
 * reads tblWidget with object ID "115" and the widget table type.
 */
using MqCenInt;
using System;

namespace WelraVan
{
    public class MqSecurityManager
    {
        public enum SecurityFeature{
            Widget = 0,
        }
	
        private MqCensusSessionCore _mqCensusSessionCore;

        public MqSecurityManager(MqCensusSessionCore mqCensusSessionCore)
        {
            this._mqCensusSessionCore = mqCensusSessionCore;
        }

        public string GetAvailableObjectsSQL(SecurityFeature securityFeature)
        {
            String strAvailTable = "";
            String strObjectID = "";
            cenTableTypeID TableID = cenTableTypeID.cenTableTypeID_Widget;
            // A value with no case here leaves the table name and object ID empty, which produces
            // "SELECT * FROM [] ...".
            switch(securityFeature)
            {
                case SecurityFeature.Widget:
                    strAvailTable = "tblWidget";
                    TableID = cenTableTypeID.cenTableTypeID_Widget;
                    strObjectID = "115";
                    break;
            }

            string tableAlias = "";
            IMqSecurityMgr securityMgr = new MqCenX20.CMqSecurityMgr();

            // The active session is selected before Session is read for Initialize, and the
            // manager works against the users data store.
            this._mqCensusSessionCore.UseActiveSession();
            securityMgr.Initialize(this._mqCensusSessionCore.Session, this._mqCensusSessionCore.GetUsersDataStore().MQDataStore);

            string sObjectTableName = "";
            string sSecurityTableName = "";
            // tableAlias comes back by reference and becomes the alias in the returned SELECT, so
            // the WHERE text and the alias refer to the same name.
            string whereClause = securityMgr.GetAvailableObjectsWhere(strObjectID, TableID, false, ref tableAlias, ref sObjectTableName, "nID", ref sSecurityTableName);
            String strRet = "SELECT * FROM [{0}] AS {1} WHERE {2}";
            strRet = String.Format(strRet, strAvailTable, tableAlias, whereClause);
            return strRet;
        }
			
    }
}
