using System.Runtime.InteropServices;

namespace MqCenInt
{

    /// <summary>
    /// Manages array related operations
    /// </summary>
    [Guid("69516673-9E28-4019-A083-D9A7030F58F0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), ComImport]
    public interface IMqArrayMgr
    {
        /// <summary>
        /// This operation concatenates two arrays together and returns the result to the caller.  
        /// Optionally, this methods allows a caller to remove duplicates from the concatenated output array.
        /// </summary>
        [DispId(1610809349)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Concatenate([In, MarshalAs(UnmanagedType.Struct)] object varArray1, [In, MarshalAs(UnmanagedType.Struct)] object varArray2, [In, Optional] bool blnRemoveDuplicates);
    }
}
