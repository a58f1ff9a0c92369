// Stand-in for the Scripting runtime's Dictionary (scrrun.dll), a COM component not available here.
using System.Collections.Generic;
using System.Linq;

namespace Scripting
{
    /// <summary>
    /// Keys keep the order in which they were added, as the COM dictionary does.
    /// </summary>
    public class Dictionary
    {
        private readonly List<object> m_lstKeys = new List<object>();
        private readonly Dictionary<object, object> m_oItems = new Dictionary<object, object>();

        public void Add(object oKey, object oItem)
        {
            m_oItems.Add(oKey, oItem);
            m_lstKeys.Add(oKey);
        }

        public bool Exists(object oKey)
        {
            return m_oItems.ContainsKey(oKey);
        }

        public object Items()
        {
            return m_lstKeys.Select(k => m_oItems[k]).ToArray();
        }

        public object Keys()
        {
            return m_lstKeys.ToArray();
        }
    }
}
