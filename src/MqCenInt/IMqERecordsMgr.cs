/*
 * Imports a COM record manager whose Copy copies one record by ID, with optional record
 * information that defaults to an empty string.
 */
using System.Runtime.InteropServices;

namespace MqCenInt
{

    [Guid("5531851A-93A0-488D-AC8F-B2C96C388472"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation), ComImport]
    public interface IMqERecordsMgr
    {
        [DispId(1745027078)]
        int Copy([In] int lngCopyFromID, [In, MarshalAs(UnmanagedType.BStr)] string strRecordInformation = "");
    }

}
