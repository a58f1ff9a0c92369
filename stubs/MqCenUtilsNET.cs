// Stand-in for the maker's MqCenUtilsNET library (null-safe conversions, array look-up), which is
// not available here. Only the members that WelraVan calls are written.
using System;

namespace MqCenUtilsNET
{
    public static class MqCenUtils
    {
        /// <summary>
        /// The value as a string, "" for null or DBNull. An ADODB field gives its Value.
        /// </summary>
        public static string IfNull(object oValue)
        {
            oValue = ValueOf(oValue);
            return oValue == null ? "" : oValue.ToString();
        }

        /// <summary>
        /// The value as an integer, 0 for null, DBNull or "".
        /// </summary>
        public static int IfNullL(object oValue)
        {
            oValue = ValueOf(oValue);
            if (oValue == null || oValue.ToString() == "")
            {
                return 0;
            }
            return Convert.ToInt32(oValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The item that stands at the position of oKey in the keys array.
        /// </summary>
        public static object GetObjectFromArray(Array aItems, Array aKeys, object oKey)
        {
            int iIndex = Array.IndexOf(aKeys, oKey);
            return iIndex < 0 ? null : aItems.GetValue(iIndex);
        }

        /// <summary>
        /// The maker's decryption of hidden strings. It is not rebuilt: nothing is decrypted here.
        /// </summary>
        public static string Decrypt(string sEncrypted)
        {
            throw new NotSupportedException("MqCenUtils.Decrypt is a stand-in: hidden strings are not decrypted.");
        }

        private static object ValueOf(object oValue)
        {
            ADODB.Field oField = oValue as ADODB.Field;
            if (oField != null)
            {
                oValue = oField.Value;
            }
            return oValue is DBNull ? null : oValue;
        }
    }

    public static class Constants
    {
        public const string DATE_OUTPUT_FORMAT = "yyyy-MM-dd";
    }
}
