/*
 * Three COM-equivalent enums for the data store layer: connection actions, data store attribute
 * bits and provider kinds.
 */
using System.Runtime.InteropServices;

namespace MqDBTools404
{
    [TypeIdentifier("ac25f5e1-4227-11d4-9703-00105aa730a1", "MqDBTools404.cenDSConnectionReturnEnum"), Guid("AC25F5EB-4227-11D4-9703-00105AA730A1")]
    public enum cenDSConnectionReturnEnum
    {
        /// <summary>
        /// Implicit numbering gives 0, 1 and 2, so cenDSNoAction is 0, the value held by a default
        /// or zero-filled field.
        /// </summary>
        cenDSNoAction,
        cenDSEnsureOpenConnection,
        cenDSRefreshConnection
    }
}

namespace MqDBTools404
{
    [TypeIdentifier("ac25f5e1-4227-11d4-9703-00105aa730a1", "MqDBTools404.cenDataStoreAttribute"), Guid("AC25F5E8-4227-11D4-9703-00105AA730A1")]
    public enum cenDataStoreAttribute
    {
        /// <summary>
        /// Each value is a distinct single bit, so OR-ing them never collides: 0x10 | 0x40 gives
        /// 0x50, and both bits stay testable.
        /// </summary>
        cenActiveDAOConn = 2,
        cenActiveADOConn = 4,
        cenODBCConnection = 0x10,
        cenApplicationDS = 0x20,
        cenProjectDS = 0x40
    }
}
namespace MqDBTools404
{
    [TypeIdentifier("ac25f5e1-4227-11d4-9703-00105aa730a1", "MqDBTools404.cenProviderType"), Guid("AC25F5E9-4227-11D4-9703-00105AA730A1")]
    public enum cenProviderType
    {
        cenJetDataStore = 1,
        /// <summary>
        /// Implicitly 2, following Jet's 1; Oracle then skips to an explicit 4.
        /// </summary>
        cenSQLServerDataStore,
        cenOracleDataStore = 4
    }
}
