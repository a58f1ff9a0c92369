/*
 * Macro kinds numbered from 1: NoArgs is 1 and Expression is 4. No member equals 0, the default
 * value.
 */
using System.Runtime.InteropServices;

namespace MqSQL10
{
    [TypeIdentifier("1e95c8af-cae9-11d4-9767-0001032347a0", "MqSQL10.cenMacroTypeEnum"), Guid("E8C8E367-F0AA-11D4-9773-0001032347A0")]
    public enum cenMacroTypeEnum
    {
        cenMacroType_NoArgs = 1,
        cenMacroType_DTSRecord,
        cenMacroType_DTSHistory,
        cenMacroType_Expression
    }
}
