/*
 * Declares the COM macro interface: read-only descriptive properties, and Expand, which returns a
 * VARIANT as object.
 */
using System.Runtime.InteropServices;

namespace MqSQL10
{
    [ComImport, Guid("35B4B2DE-01C8-4992-B50A-1EF64654E93D"), TypeIdentifier]
    public interface _CMqMacro
    {
        string FunctionName { [DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Name { [DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        cenMacroTypeEnum MacroType { [DispId(0x68030000)] get; }

        int UsageType { [DispId(0x68030007)] get; }

        string ValuesSource { [DispId(0x68030008)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// All three arguments are in/out by reference, so the callee may rewrite the caller's
        /// record ID, expression and recordset variables.
        /// </summary>
        [DispId(0x60030009)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Expand([In, Out] ref int lngDtsRecordID, [In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqExpression objExpression, [In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Recordset recRevisionHistory);
    }
}
