using System;
using System.IO;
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
        /// the file that holds this machine's secret key for tokens, made at random on first use;
        /// servers that check each other's tokens share a copy of it
        /// </summary>
        private static readonly string KEY_FILE = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WelraVan", "TokenKey");

        private static byte[] m_aKey;

        /// <summary>
        /// calculates the HMAC-SHA256 of input, keyed with this machine's secret key
        /// </summary>
        public static string CalculateHMACHash(string input)
        {
            // Gives uppercase hex with no dashes, 64 characters for the 32-byte SHA-256 result.
            using (HMACSHA256 hmac = new HMACSHA256(GetKey()))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }
        }

        /// <summary>
        /// The key is read once per process and then kept in the static field.
        /// </summary>
        private static byte[] GetKey()
        {
            if (m_aKey == null)
            {
                if (!File.Exists(KEY_FILE))
                {
                    byte[] aKey = new byte[32];
                    using (RandomNumberGenerator oRandom = RandomNumberGenerator.Create())
                    {
                        oRandom.GetBytes(aKey);
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(KEY_FILE));
                    // The key is written to a uniquely named file and then moved into place, so no
                    // process reads a partly written key. If the move fails because another
                    // process got there first, the temporary file is deleted.
                    string sNewFile = KEY_FILE + "." + Guid.NewGuid().ToString("N");
                    File.WriteAllBytes(sNewFile, aKey);
                    try
                    {
                        File.Move(sNewFile, KEY_FILE);
                    }
                    catch (IOException)
                    {
                        // another process made the key first
                        File.Delete(sNewFile);
                    }
                }
                // The key is always read back from the file, even after creating it, so every
                // process ends up with the key that won.
                m_aKey = File.ReadAllBytes(KEY_FILE);
            }
            return m_aKey;
        }

        /// <summary>
        /// calculates the md5 of input
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string CalculateMD5Hash(string input)
        {
            // ASCII encoding turns every non-ASCII character into '?', so such inputs can hash
            // alike. The output is 32 uppercase hex characters, and errors are logged and
            // rethrown.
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
                throw MqEventLog.LogError(eX);
            }
        }
    }
}
