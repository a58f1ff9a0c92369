using System;

namespace WelraVan
{
	public partial class MqFormula
	{
		private const string ISSUE = "Unique user names and e-mail addresses (job 16)";

		/// <summary>
		/// The patterns of PatternTable for ConditionValue, null when there are none.
		/// </summary>
		private Patterns[] GetPattern()
		{
			throw new NotImplementedException(ISSUE);
		}

		/// <summary>
		/// The value of a setting of the licence store.
		/// </summary>
		private string GetSettingsValue(int intSettingID)
		{
			throw new NotImplementedException(ISSUE);
		}

		/// <summary>
		/// Whether the users' table holds the value already, with the number of rows that hold it.
		/// </summary>
		private bool ExistsInDatabase(string strSearchString, out int intCount)
		{
			throw new NotImplementedException(ISSUE);
		}
	}
}
