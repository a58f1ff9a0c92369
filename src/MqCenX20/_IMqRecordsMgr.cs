/*
 * Declares the COM record manager interface used to add, update, read and delete records. Most
 * arguments are in/out by reference, so callers pass variables that the COM side may rewrite.
 * Optional flags are false when omitted, and member order fixes each method's vtable slot.
 */
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport, Guid("32019109-E076-4281-BDF7-D872D0E401C6"), TypeIdentifier]
    public interface _IMqRecordsMgr
    {
        [DispId(0x60030000)]
        void Initialize(
            [In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp objApp,
            [In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqProject objProject);

        /// <summary>
        /// The last flag uses a plain C# default instead of Optional with DefaultParameterValue.
        /// Both forms let a caller omit it and pass false.
        /// </summary>
        [DispId(0x60030002)]
        int Add(
            [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation,
            [In, Out, Optional, DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);

        /// <summary>
        /// blnRecordUpdated is written back through its reference, so a caller who needs that
        /// result must pass its own variable and read it after the call.
        /// </summary>
        [DispId(0x60030003)]
        bool Update(
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations,
            [In, Out] ref int lngRecordID,
            [In, Out, Optional, DefaultParameterValue(false)] ref bool blnUrlDecode,

            [In, Optional, DefaultParameterValue(false)] bool blnConvertFieldValuesToUTF16ForSave,
            [In, Optional, DefaultParameterValue(false)] bool blnOnlyUpdateIfChanged,
            [In, Out, Optional, DefaultParameterValue(false)] ref bool blnRecordUpdated);

        /// <summary>
        /// Omitting varConditionValue from C# sends Type.Missing, which interop marshals as a
        /// missing-argument VARIANT rather than an empty value.
        /// </summary>
        [DispId(0x60030008)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetInfo(
            [In, Out] ref int lngRecordID,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldsName,
            [In, Optional, MarshalAs(UnmanagedType.BStr)] string strConditionFieldName,
            [In, Optional, MarshalAs(UnmanagedType.Struct)] object varConditionValue);

        /// <summary>
        /// Unlike the other methods, the record ID goes by value here, while blnRecycle is still
        /// passed by reference.
        /// </summary>
        [DispId(0x6003000E)]
        bool DeleteRecord([In] int lngRecordID, [In, Out] ref bool blnRecycle);
    }
}
