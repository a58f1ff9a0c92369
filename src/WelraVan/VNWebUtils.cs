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
                return ((IStringList)oRequest.ServerVariables[sVariable])[1].ToString();
            }
            catch (Exception oEx)
            {
                MqEventLog.LogError(oEx);
                return "";
            }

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
                if ((oQueryStringVals != null) && (oQueryStringVals.Count > 2))
                    strVariableValue = oQueryStringVals[1].ToString();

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
                IReadCookie oCkCek = (IReadCookie)oRequest.Cookies[sVariable];
                return oCkCek[new ErrorWrapper(-2147352572)].ToString();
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
