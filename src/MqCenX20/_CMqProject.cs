/*
 * Declares the COM project interface through which managed code reaches a project's name, IDs,
 * data stores, fields, record manager and macros. The interface is dual by default, so calls go
 * through vtable slots in declaration order. Reordering, inserting or removing a member changes
 * which COM method a call reaches.
 */
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport, TypeIdentifier, Guid("2EA2CD15-1329-446E-A829-0EED7C1C2D5B")]
    public interface _CMqProject
    {
        int TemplateID { [DispId(0x68030010)] get; }
        MqDBTools404.CMqDataStoreCollection DataStores { [DispId(0x6803000D)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        string ProjectName { [DispId(0x6803000C)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x60030018)]
        bool CloseProject();
        /// <summary>
        /// Getter and setter share one dispatch ID, as a COM property get/put pair does; Macros
        /// below follows the same pattern.
        /// </summary>
        int ProjectID { [DispId(0x6803000A)] get; [DispId(0x6803000A)] [param: In] set; }

        /// <summary>
        /// The parent application is passed by reference as in/out, so the callee may replace the
        /// caller's variable. A local variable must be supplied rather than an expression.
        /// </summary>
        [DispId(0x60030019)]
        void InitializeProject([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);

        MqDBTools404.CMqFieldCollection Fields { [DispId(0x68030001)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        CMqRecordsMgr Record { [DispId(0x68030000)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x6003002A)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MqDBTools404.CMqDataStoreCollection GetAllDataStores();

        MqSQL10.CMqMacroCollection Macros { [DispId(0x68030039)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(0x68030039)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
    }
}
