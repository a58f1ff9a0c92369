/*
 * A COM-visible class that only stores the application passed to Initialize and reports success;
 * any exception is logged and returns false.
 */
using System;
using System.Runtime.InteropServices;
using MqCenX20;
using MqDBTools404;
using MqSQL10;
using MqUtilsNET;

namespace WelraVan
{
    [ComVisible(true)]
    public class VNIssueFinder
    {
        /// <summary>
        /// Set only by Initialize and not read by any code here.
        /// </summary>
        MqCenX20.IMqCenApp m_oCenApp;

        [ComVisible(true)]
        public bool Initialize(MqCenX20.IMqCenApp oCenApp)
        {
            try
            {
                m_oCenApp = oCenApp;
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
