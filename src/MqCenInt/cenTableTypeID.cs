/*
 * Numeric identifiers for table types. The GUID and type identifier let the CLR treat this enum as
 * the same type as any equally identified enum in another assembly that exchanges these values
 * over COM.
 */
using System.Runtime.InteropServices;

namespace MqCenInt
{
    [TypeIdentifier("71413a06-c904-46a6-b55a-2b720b94568d", "MqCenInt.cenTableTypeID"), Guid("71B6A37D-ECC8-410E-B9CD-4EBB6A8518B9")]
    public enum cenTableTypeID
    {
        cenTableTypeID_Layout = 2,
        cenTableTypeID_Sort = 4,
        cenTableTypeID_Query = 6,
        cenTableTypeID_ReportSummary = 8,
        cenTableTypeID_ReportListing = 10,
        cenTableTypeID_ReportTime = 12,
        cenTableTypeID_ReportPage = 14,
        /// <summary>
        /// Values are explicit and unevenly spaced: the even run from 2 to 14 stops at 15, then 17
        /// to 22. Each number must stay exactly as written, since none follows from member order.
        /// </summary>
        cenTableTypeID_Condition = 15,
        cenTableTypeID_Notification = 17,
        cenTableTypeID_Field = 18,
        cenTableTypeID_DataView = 19,
        cenTableTypeID_UsrQry = 20,
        cenTableTypeID_SysQry = 21,
        cenTableTypeID_Widget = 22
    }

}
