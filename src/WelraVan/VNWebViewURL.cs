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
                string sPattern = VNWebUtils.GetCurrentURL(oRequest);
                string sRightString = "";
                string sProjName = "";

                if (!string.IsNullOrEmpty(sPattern))
                {
                    string[] arrPattern = sPattern.Split('/');
                    if (arrPattern.Length >= 5)
                    {
                        sRightString = arrPattern[4];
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
