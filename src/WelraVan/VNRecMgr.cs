/*
 * A COM-visible holder for a Census application object; Initialize stores it and returns true, or
 * logs and returns false if an exception is thrown.
 */
using System;
using System.Runtime.InteropServices;

namespace WelraVan
{
    [ComVisible(true)]
    public class VNRecMgr
    {
        MqCenX20.IMqCenApp m_oCenApp;

        [ComVisible(true)]
        public bool Initialize(MqCenX20.IMqCenApp oCenApp)
        {
            try
            {
                m_oCenApp = oCenApp;
                return true;
            }
            catch (Exception eX)
            {
                MqUtilsNET.MqEventLog.LogError(eX);
                return false;
            }
        }
    }
}
