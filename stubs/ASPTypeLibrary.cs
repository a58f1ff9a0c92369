// Stand-in for the classic ASP host objects (asp.dll): a request made from a URL, cookies and
// server variables, a response that records Redirect, and a session with a string indexer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;

namespace ASPTypeLibrary
{
    public class Request
    {
        private readonly RequestDictionary m_oServerVariables = new RequestDictionary();
        private readonly RequestDictionary m_oQueryString = new RequestDictionary();
        private readonly RequestDictionary m_oCookies = new RequestDictionary();

        /// <summary>
        /// The URL gives HTTPS, SERVER_NAME, SERVER_PORT, SCRIPT_NAME, QUERY_STRING and the query
        /// string; the server variables given (REMOTE_ADDR, APPL_PHYSICAL_PATH, ...) are added to
        /// them.
        /// </summary>
        public Request(string sURL, IDictionary<string, string> oCookies = null, IDictionary<string, string> oServerVariables = null)
        {
            Uri oUri = new Uri(sURL);
            string sQuery = oUri.Query.TrimStart('?');
            m_oServerVariables.Add("HTTPS", oUri.Scheme == Uri.UriSchemeHttps ? "on" : "off");
            m_oServerVariables.Add("SERVER_NAME", oUri.Host);
            m_oServerVariables.Add("SERVER_PORT", oUri.Port.ToString());
            m_oServerVariables.Add("SCRIPT_NAME", oUri.AbsolutePath);
            m_oServerVariables.Add("QUERY_STRING", sQuery);
            foreach (KeyValuePair<string, string> oVar in oServerVariables ?? new Dictionary<string, string>())
            {
                m_oServerVariables.Add(oVar.Key, oVar.Value);
            }
            foreach (string sPair in sQuery.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] aPair = sPair.Split(new[] { '=' }, 2);
                m_oQueryString.Add(HttpUtility.UrlDecode(aPair[0]), aPair.Length > 1 ? HttpUtility.UrlDecode(aPair[1]) : "");
            }
            foreach (KeyValuePair<string, string> oCookie in oCookies ?? new Dictionary<string, string>())
            {
                m_oCookies.Add(oCookie.Key, oCookie.Value);
            }
        }

        /// <summary>
        /// Each variable gives an IStringList.
        /// </summary>
        public RequestDictionary ServerVariables
        {
            get { return m_oServerVariables; }
        }

        /// <summary>
        /// Each name gives an IStringList of its values, in the order of the URL.
        /// </summary>
        public RequestDictionary QueryString
        {
            get { return m_oQueryString; }
        }

        /// <summary>
        /// Each name gives an IReadCookie.
        /// </summary>
        public RequestDictionary Cookies
        {
            get { return m_oCookies; }
        }
    }

    public class RequestDictionary
    {
        private readonly Dictionary<string, List<string>> m_oValues = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string sName, string sValue)
        {
            List<string> lstValues;
            if (!m_oValues.TryGetValue(sName, out lstValues))
            {
                m_oValues[sName] = lstValues = new List<string>();
            }
            lstValues.Add(sValue);
        }

        public object this[object oName]
        {
            get
            {
                List<string> lstValues;
                m_oValues.TryGetValue(oName.ToString(), out lstValues);
                return new StringList(lstValues ?? new List<string>());
            }
        }
    }

    /// <summary>
    /// The values of one name: 1-based, as ASP's; a missing value reads as "". Read as a cookie,
    /// the missing-argument index gives the whole cookie and a key its sub-value ("k1=v1&amp;k2=v2").
    /// </summary>
    public class StringList : IStringList, IReadCookie
    {
        private const int DISP_E_PARAMNOTFOUND = -2147352572;
        private readonly List<string> m_lstValues;

        internal StringList(List<string> lstValues)
        {
            m_lstValues = lstValues;
        }

        public int Count
        {
            get { return m_lstValues.Count; }
        }

        object IStringList.this[object i]
        {
            get
            {
                int iIndex = Convert.ToInt32(i);
                return iIndex >= 1 && iIndex <= m_lstValues.Count ? m_lstValues[iIndex - 1] : "";
            }
        }

        object IReadCookie.this[object Var]
        {
            get
            {
                string sCookie = string.Join(", ", m_lstValues);
                ErrorWrapper oMissing = Var as ErrorWrapper;
                if (Var == null || (oMissing != null && oMissing.ErrorCode == DISP_E_PARAMNOTFOUND))
                {
                    return sCookie;
                }
                string sPair = sCookie.Split('&').FirstOrDefault(p => p.StartsWith(Var + "=", StringComparison.OrdinalIgnoreCase));
                return sPair == null ? "" : HttpUtility.UrlDecode(sPair.Substring(sPair.IndexOf('=') + 1));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_lstValues.GetEnumerator();
        }
    }

    public class Response
    {
        /// <summary>
        /// The URL of the last Redirect, null while there is none.
        /// </summary>
        public string RedirectedTo { get; private set; }

        public void Redirect(string sURL)
        {
            RedirectedTo = sURL;
        }
    }

    public class Session
    {
        private readonly Dictionary<string, object> m_oContents = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string sName]
        {
            get
            {
                object oValue;
                m_oContents.TryGetValue(sName, out oValue);
                return oValue;
            }
            set { m_oContents[sName] = value; }
        }
    }
}
