/*
 * Plain holder that pairs a field's global ID and numeric ID with a value of any type, with no
 * behaviour beyond its getters and setters.
 */
using MqUtilsNET;

namespace WelraVan
{
    internal class VNFldValue
    {
        private string m_sGlobalID;
        private int m_iID;
        private object m_Value;

        public string GlobalID
        {
            get { return m_sGlobalID; }
            set { m_sGlobalID = value; }
        }

        public int ID
        {
            get { return m_iID; }
            set { m_iID = value; }
        }

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
