// Stand-in for the maker's Mqsysutils40 COM component: array concatenation and the string cipher
// that signatures use (a deterministic AES cipher of the framework's; nothing of the maker's).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Mqsysutils40
{
    public class CMqArrayMgr : MqCenInt.IMqArrayMgr
    {
        /// <summary>
        /// The items of both arrays in order, each once when blnRemoveDuplicates is set. A null
        /// array counts as empty.
        /// </summary>
        public object Concatenate(object varArray1, object varArray2, bool blnRemoveDuplicates = false)
        {
            object[] aItems = ItemsOf(varArray1).Concat(ItemsOf(varArray2)).ToArray();
            return blnRemoveDuplicates ? aItems.Distinct().ToArray() : aItems;
        }

        private static object[] ItemsOf(object varArray)
        {
            Array aArray = varArray as Array;
            return aArray == null ? new object[0] : aArray.Cast<object>().ToArray();
        }
    }

    public class CMqStringManipulation
    {
        private static readonly byte[] KEY = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("WelraVan stand-in cipher"));

        /// <summary>
        /// The same text always gives the same Base64 cipher text.
        /// </summary>
        public string MqEncrypt(ref string strText)
        {
            using (Aes oAes = Aes.Create())
            {
                oAes.Key = KEY;
                oAes.IV = new byte[16];
                byte[] aPlain = Encoding.UTF8.GetBytes(strText ?? "");
                using (ICryptoTransform oEncryptor = oAes.CreateEncryptor())
                {
                    return Convert.ToBase64String(oEncryptor.TransformFinalBlock(aPlain, 0, aPlain.Length));
                }
            }
        }
    }
}
