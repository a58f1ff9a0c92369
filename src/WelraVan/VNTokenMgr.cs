/*
 * Issues and checks short-lived session tokens for classic ASP. A token is the hex HMAC-SHA256 of
 * the client's REMOTE_ADDR followed by the local time to the minute, keyed with the machine's
 * token key. Validate rebuilds the tokens for every minute from five before to five after now and
 * accepts an exact match. A token therefore matches only from the same remote address, only within
 * about five minutes, and only on servers holding the same key.
 */
using System;
using System.Runtime.InteropServices;
using MqUtilsNET;
using System.Linq;

namespace WelraVan
{
    [ComVisible(true)]
    public class VNTokenMgr
    {
        /// <summary>
        /// this is the method that is called from classic asp to create
        /// a new session token
        /// </summary>
        /// <returns></returns>
        [ComVisible(true)]
        public string Generate(ASPTypeLibrary.Request oRequest)
        {
            return Generate(oRequest, 0);
        }

        private static string Generate(ASPTypeLibrary.Request oRequest, int iMinDiff)
        {
            try
            {
                // build the seed string
                string sSeed = VNWebUtils.GetServerVariable("REMOTE_ADDR", oRequest);
                // Example: with iMinDiff -2 at 14:07, the time part ends in "1405", so each minute
                // offset gives a different token.
                sSeed += DateTime.Now.AddMinutes(iMinDiff).ToString("yyyyMMddHHmm");
                return VNCryptography.CalculateHMACHash(sSeed);
            }
            catch (Exception eX)
            {
                MqEventLog.LogError(eX);
                // A failure yields "", which Validate never accepts because it rejects an empty
                // token first.
                return "";
            }
        }

        /// <summary>
        /// validate the token
        /// </summary>
        /// <param name="sToken"></param>
        /// <returns></returns>
        public static bool Validate(string sToken, ASPTypeLibrary.Request oRequest)
        {
            try
            {
                if (sToken != "")
                {
                    string[] aryPossibleTokens = GetPossibleTokens(oRequest);
                    // A null array from GetPossibleTokens makes Contains throw; the catch turns
                    // that into false.
                    if (aryPossibleTokens.Contains(sToken))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception eX)
            {
                MqEventLog.LogError(eX);
                return false;
            }
        }
        
         //<summary>
         //return possible tokens based on timestamp.
         //tokens match within five minutes either way
         //</summary>
         //<param name="oRequest"></param>
         //<returns></returns>
        private static string[] GetPossibleTokens(ASPTypeLibrary.Request oRequest)
        {
            try
            {
                // Eleven slots, in order: minutes -1 to -5, then the current minute, then +1 to
                // +5.
                string[] aryPossibleTokens = new string[11];
                int i = 0;
                for (int i2 = 1; i2 <= 5; i2++)
                {
                    aryPossibleTokens[i] = Generate(oRequest, -i2);
                    i++;
                }
                aryPossibleTokens[i] = Generate(oRequest, 0);
                i++;
                for (int i2 = 1; i2 <= 5; i2++)
                {
                    aryPossibleTokens[i] = Generate(oRequest, i2);
                    i++;
                }

                return aryPossibleTokens;
            }
            catch (Exception eX)
            {
                MqEventLog.LogError(eX);
                return null;
            }
            
        }
    }
}
