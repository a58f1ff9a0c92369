/*
 * Declares the COM data store's provider type as an explicit get/set method pair, and its
 * connection string as a method returning a BSTR.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqDBTools404
{
    [ComImport, Guid("824019E0-93C7-42F4-80BD-4155D5E103E7"), TypeIdentifier, DefaultMember("DataStoreName")]
    public interface _CMqDataStore
    {
        /// <summary>
        /// The setter precedes the getter and both share one dispatch ID. Swapping them would swap
        /// their vtable slots.
        /// </summary>
        [SpecialName, DispId(0x6803000A)]
        void set_GeneralProviderType([In, Out] ref cenProviderType value);

        [SpecialName, DispId(0x6803000A)]
        cenProviderType get_GeneralProviderType();

        [DispId(0x60030021)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConnectionString();
    }
}
