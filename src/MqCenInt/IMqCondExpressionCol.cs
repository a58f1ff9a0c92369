/*
 * Imports a COM collection of IMqCondExpression conditions addressed by integer key. Callers add
 * single conditions or append whole collections, read conditions by key, list and reassign keys,
 * and test for a key. GetFieldsOfType returns the fields of a given type as a variant.
 */
using System.Runtime.InteropServices;

namespace MqCenInt
{
    [Guid("49E690C5-EBF9-4C0D-A0D9-851207336804"), ComImport]
    public interface IMqCondExpressionCol
    {
        [DispId(1610809348)]
        bool AddExternal([In, MarshalAs(UnmanagedType.Interface)] IMqCondExpression objCondExpression);

        IMqCondExpression this[[In] int lngKey]
        {
            [DispId(1745027074)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        int Count
        {
            [DispId(1745027073)]
            get;
        }

        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Keys();

        [DispId(1745027072)]
        void set_Key([In] int lngKey, [In] int value);

        [DispId(1610809353)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetFieldsOfType([In] int lngFieldType);

        /// <summary>
        /// The linking and-or text is passed by reference in both directions, so the collection may
        /// rewrite the caller's string.
        /// </summary>
        [DispId(1610809356)]
        void AppendExternalCol([In, MarshalAs(UnmanagedType.Interface)] IMqCondExpressionCol objCondExpressionCol, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strLinkingAndOr);

        [DispId(1610809360)]
        bool Exists([In] int lngKey);
    }
}
