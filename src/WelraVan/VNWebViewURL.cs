/*
 * Derives a project name from the current request URL by taking its fifth slash-separated part and
 * keeping the text before the first underscore.
 */
using MqUtilsNET;
using ASPTypeLibrary;

namespace WelraVan
{
    internal class VNWebViewURL
    {
        public static string GetProjNameFromPath(Request oRequest)
        {
            try
            {
                string sURL = VNWebUtils.GetCurrentURL(oRequest);
                string sRightString = "";
                string sProjName = "";

                if (!string.IsNullOrEmpty(sURL))
                {
                    string[] arrURLParts = sURL.Split('/');
                    if (arrURLParts.Length >= 5)
                    {
                        sRightString = arrURLParts[4];
                        if (!string.IsNullOrEmpty(sRightString))
                        {
                            string[] arrAppName = sRightString.Split('_');
                            if (arrAppName.Length >= 0)
                            {
                                sProjName = arrAppName[0];
                            }
                        }
                    }
                }
                return sProjName;
            }
            catch (System.Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        }
    }
}
