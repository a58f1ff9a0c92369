/*
 * A COM-registered class that exposes fixed query-string key names ("output", "m", "from", "Cond",
 * "Target") and two mode codes as read-only string properties. No state is held; every getter
 * returns a constant.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ADODB;
using MqCenX20;
using MqDBTools404;
using MqSQL10;
using VNDBUtils;
using System.Linq;
using MqUtilsNET;
using MqCenUtilsNET;
using System.Runtime.InteropServices;

namespace WelraVan
{
    [ProgId("WelraVan.VNWorkflow")]
    [Guid("fa24a8ff-4545-47fe-886c-4b6480d8ae77")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VNWorkflow : IWorkflow
    {
        public string QRY_STR_OUTPUT
        {
            get
            {
                return "output";
            }
        }

        public string QRY_STR_MODE
        {
            get
            {
                return "m";
            }
        }

        public string QRY_STR_FROM
        {
            get
            {
                return "from";
            }
        }

        public string QRY_STR_COND
        {
            get
            {
                return "Cond";
            }
        }

        public string QRY_STR_TGT
        {
            get
            {
                return "Target";
            }
        }

        /// <summary>
        /// The mode codes are strings ("1" for SQL source, "2" for XML output), not numbers.
        /// </summary>
        public string SRC_MODE_SQL
        {
            get
            {
                return "1";
            }
        }

        public string OUTPUT_MODE_XML
        {
            get
            {
                return "2";
            }
        }

    }
}
