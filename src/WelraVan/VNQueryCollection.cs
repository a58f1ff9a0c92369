using System;
using System.Collections.Generic;
using ADODB;
using MqCenX20;
using MqDBTools404;
using MqSQL10;
using VNDBUtils;
using MqUtilsNET;
using MqCenUtilsNET;
using System.Runtime.InteropServices;

namespace WelraVan
{
    [Guid("4C5D0B9E-6044-438C-AAA2-7EBFA6F28B92")]
    public class VNQueryCollection : IVNQueryCollection
    {
        const string FLD_ID = "nID";
        const string FLD_CAPTION = "tCaption";
        const string FLD_DEFAULT_SORT = "nDefaultSort";
        const string FLD_DEFAULT_LAYOUT = "nDefaultLayout";

        protected Scripting.Dictionary m_innerCollection;

        public VNQueryCollection()
        {
            try
            {
                MqEventLog.LogInformation("Loading predefined queries.", MqEventLog.EventLogLevel.Verbose);
                m_innerCollection = new Scripting.Dictionary();
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
        }

        /// <summary>
        /// The collection starts empty. It is null if the constructor failed, in which case Exists
        /// logs and returns false.
        /// </summary>
        public bool Exists(int ID)
        {
            try
            {
                return m_innerCollection.Exists(ID);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns null both for an unknown ID and on error.
        /// </summary>
        public VNQuery Item(int ID)
        {
            try
            {
                if (m_innerCollection.Exists(ID))
                {
                    return (VNQuery)MqCenUtils.GetObjectFromArray((Array)m_innerCollection.Items(), (Array)m_innerCollection.Keys(), ID);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }
    }
}
