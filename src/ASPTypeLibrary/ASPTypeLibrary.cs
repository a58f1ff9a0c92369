/*
 * Declares two hidden COM dispatch interfaces for use from .NET. Each is enumerable and has a
 * default read-only indexer that takes and returns variants, and IStringList adds a Count. Warning
 * 1591 for missing XML comments is turned off around the declarations.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace ASPTypeLibrary
{
	#region ASPTypeLibrary CoClass interface
	[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("71EAF260-0CE0-11D0-A53E-00A0C90C2091")]
	public interface IReadCookie : System.Collections.IEnumerable
	{
		/// <summary>
		/// DispId 0 makes this the default member, so plain item access on the COM object maps onto
		/// this indexer; the key may be left out.
		/// </summary>
		object this[[In, MarshalAs(UnmanagedType.Struct), Optional] object Var]
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
	}

	[ComImport, Guid("D97A6DA0-A85D-11CF-83AE-00A0C90C2BD8"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
	public interface IStringList: System.Collections.IEnumerable
	{
		object this[[In, MarshalAs(UnmanagedType.Struct), Optional] object i]
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
		int Count 
		{
			[DispId(1610743809)]
			get;
		}
	}
	#endregion
}
#pragma warning restore 1591
