/*
 * A COM-registered entry point that copies every sub-record of a base record to a new record.
 * Initialize must run first to store the application and the sub-record field. Copy then gets the
 * base record's sub-records from Load and copies each one to the new record ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WelraVan
{
    [ComVisible(true)]
    [ProgId("WelraVan.VNSubRecMgr")]
    public partial class VNSubRecMgr
    {

        MqCenX20.IMqCenApp m_oCenApp;
        MqDBTools404.CMqField m_oSubRecField;

        [ComVisible(true)]
        public bool Initialize(MqCenX20.IMqCenApp oCenApp, MqDBTools404.CMqField oSubRecField)
        {
            try
            {
                m_oCenApp = oCenApp;
                m_oSubRecField = oSubRecField;
                return true;
            }
            catch (Exception eX)
            {
                MqUtilsNET.MqEventLog.LogError(eX);
                return false;
            }
        }

        [ComVisible(true)]
        public bool Copy(int iBaseRecordID, int iNewRecordID)
        {
            bool bRetVal;
            try
            {
                List<VNSubRec> oRecs = Load(iBaseRecordID);
                // A null list means there is nothing to copy, and true is still returned.
                if (oRecs != null)
                {
                    foreach (VNSubRec oRec in oRecs)
                    {
                        // Each copy's return value is ignored. An exception stops the loop, leaves
                        // the copies already made in place and returns false.
                        oRec.Copy(iNewRecordID);
                    }
                }
                bRetVal = true;
            }
            catch (Exception eX)
            {
                MqUtilsNET.MqEventLog.LogError(eX);
                bRetVal = false;
            }
            return bRetVal;
        }
    }
}
