using System;
using ASPTypeLibrary;
using MqUtilsNET;
using System.Runtime.InteropServices;

namespace WelraVan
{
    /// <summary>
    /// Web-related utilities - wrapped classes/interfaces to hide COM artifacts
    /// </summary>
    internal class VNWebUtils
    {
        #region PUBLIC
        /// <summary>
        /// Get the value of a servar variable
        /// </summary>
        public static string GetServerVariable(string sVariable, Request oRequest)
        {
            try
            {
                // The ServerVariables collection is 1-based, so [1] is the first value. A missing
                // variable throws and gives "".
                return ((IStringList)oRequest.ServerVariables[sVariable])[1].ToString();
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return "";
            }

        }

        /// <summary>
        /// The URL of the current request, from its server variables
        /// </summary>
        public static string GetCurrentURL(Request oRequest)
        {
            // HTTPS is compared after ToUpper, so "on" and "ON" both select https.
            string sProtocol = GetServerVariable(CenCoreConstants.SVR_VAR_HTTPS, oRequest).ToUpper() == CenCoreConstants.SVR_VAR_HTTPS_ON ?
                               CenCoreConstants.PROTOCOL_HTTPS : CenCoreConstants.PROTOCOL_HTTP;
            string sQuery = GetServerVariable(CenCoreConstants.SVR_VAR_QUERY_STRING, oRequest);
            return sProtocol + "://" + GetServerVariable(CenCoreConstants.SVR_VAR_SERVER_NAME, oRequest) + ":" +
                   GetServerVariable(CenCoreConstants.SVR_VAR_SERVER_PORT, oRequest) + GetServerVariable(CenCoreConstants.SVR_VAR_SCRIPT_NAME, oRequest) +
                   (sQuery == "" ? "" : "?" + sQuery);
        }

        /// <summary>
        /// Get the value of a query string variable
        /// </summary>
        public static string GetQueryStringVariable(string sVariable, Request oRequest)
        {
            try
            {
                string strVariableValue = "";
                // if "normal" query line but e.g. mqserv.asp?range=35&range=36, this returns 35, 36 of which we need only the last one
                IStringList oQueryStringVals = (IStringList)oRequest.QueryString[sVariable];
                if ((oQueryStringVals != null) && (oQueryStringVals.Count > 0))
                    strVariableValue = oQueryStringVals[oQueryStringVals.Count].ToString();

                return strVariableValue;
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return "";
            }

        }

        /// <summary>
        /// Get the value of a cookie
        /// </summary>
        public static string GetCookieVariable(string sVariable, Request oRequest)
        {
            try
            {
                IReadCookie oCookie = (IReadCookie)oRequest.Cookies[sVariable];
                // Any failure reading the cookie, including a missing one, is logged and gives "".
                return oCookie[new ErrorWrapper(-2147352572)].ToString();
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return "";
            }

        }
        #endregion
    }
}
