/*
 * Imports a COM security manager. It is initialized with an application object plus an optional
 * object and variant, and it returns where-clause text for a table type and a string of feature
 * IDs.
 */
using System.Runtime.InteropServices;

namespace MqCenInt
{

    [Guid("A4D99E65-F438-4A91-9BF4-B36411E0A1D3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), ComImport]
    public interface IMqSecurityMgr
    {
        [DispId(1610809344)]
        void Initialize([In, MarshalAs(UnmanagedType.IDispatch)] object oCenApp, [In, MarshalAs(UnmanagedType.IDispatch), Optional] object oObject, [In, MarshalAs(UnmanagedType.Struct), Optional] object oVariant);
        /// <summary>
        /// The alias, table name and security table name are passed by reference in and out and
        /// default to empty, so the manager can pass values back through them. The join field is
        /// input only and defaults to nID.
        /// </summary>
        [DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAvailableObjectsWhere([In, MarshalAs(UnmanagedType.BStr)] string strFeatureIDs, [In] cenTableTypeID lngObjectTableTypeID, [In] bool blnUseDSDerivedTableName, [In, Out, Optional, DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string strObjectTableAlias, [In, Out, Optional, DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string strObjectTableName, [In, Optional, DefaultParameterValue("nID")] [MarshalAs(UnmanagedType.BStr)] string strObjectTableJoinField, [In, Out, Optional, DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string strSecurityTableName);

    }
}
