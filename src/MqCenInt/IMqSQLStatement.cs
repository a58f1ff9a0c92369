/*
 * Imports a COM SQL statement object that holds its select, where and from clauses as read-write
 * string properties marshalled as BSTRs. Its GetSQL method returns the statement text as a BSTR
 * string.
 */
using System.Runtime.InteropServices;

namespace MqCenInt
{
    [Guid("4946B4D7-F266-4D81-A614-459B390478C6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), ComImport]
    public interface IMqSQLStatement
    {
        string SelectClause
        {
            [DispId(1745027076)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // Getter and setter share one dispatch ID because COM treats the get and put halves as
            // a single property; the other two clauses follow the same pattern.
            [DispId(1745027076)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        string WhereClause
        {
            [DispId(1745027074)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027074)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        string FromClause
        {
            [DispId(1745027072)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027072)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809349)]
        string GetSQL();
    }
}
