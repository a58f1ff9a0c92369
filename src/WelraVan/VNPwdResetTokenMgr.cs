/*
 * Builds and checks password reset tokens as HMAC hashes of the user's ID, email name and current
 * hour. Generate reads the user's row through CMqUserMgr over the current project's data stores.
 * Validate compares a given token with the set returned by GetPossibleTokens.
 */
using System;
using System.Linq;
using MqCenX20;
using ADODB;
using MqCenUtilsNET;
using MqUtilsNET;
namespace WelraVan {
    /// <summary>
    ///     Handle token generation and validation for password reset
    /// </summary>
    public partial class VNPwdResetTokenMgr
    {
        public static string Generate(int iUserID, IMqCenApp oCenApp)
        {
            return Generate(iUserID, 0, oCenApp);
        }

        /// <summary>
        /// iHourDiff shifts the hour stamp, and the public overload passes 0. The method returns an
        /// empty string when the user ID has no row or anything throws.
        /// </summary>
        private static string Generate(int iUserID, int iHourDiff, IMqCenApp oCenApp)
        {
            try
            {
                string sTmpRefId = "";

                CMqUserMgr oUserMgr = new CMqUserMgr();
                object oDataStores = oCenApp.CurrentProject.GetAllDataStores();
                oUserMgr.InitializeEx(ref oDataStores);

                Recordset oRS = oUserMgr.GetUserInfoByID(ref iUserID);
                if (!oRS.EOF)
                {
                    sTmpRefId = iUserID + MqCenUtils.IfNull(oRS.Fields["tEmailName"]);

                    string sUserName = MqCenUtils.IfNull(oRS.Fields["tUserName"]);

                    // Example: user 42 with email name a@b hashes "42a@b" followed by a ten-digit
                    // yyyyMMddHH stamp, so the token changes when the hour turns.
                    string sExpires = DateTime.Now.AddHours(iHourDiff).ToString("yyyyMMddHH"); // hout precision

                    sTmpRefId += sExpires; // self-invalidate token after x hours
                    sTmpRefId = VNCryptography.CalculateHMACHash(sTmpRefId);
                }

                return sTmpRefId;

            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return "";
            }
        }

        public static Boolean Validate(string sToken, int iUserID, IMqCenApp oCenApp)
        {
            try
            {
                // An empty token is rejected without any query, so the empty result of a failed
                // Generate never validates.
                if (sToken != "")
                {
                    String[] aAcceptedTokens = GetPossibleTokens(iUserID, oCenApp);

                    if (aAcceptedTokens.Contains(sToken))
                        return true;
                }

                return false;
            }
            catch (Exception oEx) { 
                MqEventLog.LogError(oEx);
                return false;
            }
        }

    }
}
