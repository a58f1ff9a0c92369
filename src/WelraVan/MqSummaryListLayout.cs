/*
 * An empty public class with only a parameterless constructor and no state.
 */
using MqUtilsNET;

namespace WelraVan
{
    public class MqSummaryListLayout
    {
        public MqSummaryListLayout()
        {
        }
    }
}
