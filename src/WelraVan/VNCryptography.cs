using System;
using MqUtilsNET;
using System.Text;
using System.Security.Cryptography;

namespace WelraVan
{
    /// <summary>
    /// static class for vncryptography
    /// </summary>
    /// 
    class VNCryptography
    {
        /// <summary>
        /// calculates the md5 of input
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string CalculateMD5Hash(string input)
        {
            try
            {
                MD5 md5 = System.Security.Cryptography.MD5.Create();
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hash = md5.ComputeHash(inputBytes);

                // convert byte array to hex string
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }

                return sb.ToString();
            }
            catch (Exception eX)
            {
                MqEventLog.LogError(eX);
                return input;
            }
        }
    }
}
