/*
 * Imports a COM sub-record object whose Copy takes a new base record ID, a base sub-record ID and
 * an optional variant of fields to skip, and returns an int.
 */
using System.Runtime.InteropServices;

namespace MqCenInt
{
    [Guid("89DDA472-3DF5-4AE6-BC4E-D76201D8E81C"), TypeLibType(TypeLibTypeFlags.FOleAutomation), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IMqSubRecord
    {
        [DispId(1745027075)]
        int Copy([In] int lngNewBaseRecordID, [In] int lngBaseSubRecordID, [In, Optional, MarshalAs(UnmanagedType.Struct)] object arrFieldsToSkip);
    }
}
