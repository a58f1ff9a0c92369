using System;
using System.Data;
using System.Linq;

namespace WelraVan
{
	public partial class MqFormula
	{
		/// <summary>
		/// The patterns of PatternTable for ConditionValue, null when there are none.
		/// </summary>
		private Patterns[] GetPattern()
		{
			DataRow[] arrRows = new VNDBUtils.VNDataStore(this._dataStoreLicense).ExecuteQuery(
				"SELECT " + this._TablePatternField + ", " + this._TablePatternReplaceField + " FROM " + this._PatternTable +
				" WHERE " + this._TableConditionField + " = @p0", this._ConditionValue).Tables[0].Select();
			if (arrRows.Length == 0)
				return null;
			return CreatePatternsArray(string.Join(PATTERN_SEPARATOR.ToString(), arrRows.Select(r => r[0])),
				string.Join(PATTERN_SEPARATOR.ToString(), arrRows.Select(r => r[1])));
		}

		/// <summary>
		/// The value of a setting of the licence store.
		/// </summary>
		private string GetSettingsValue(int intSettingID)
		{
			return Convert.ToString(new VNDBUtils.VNDataStore(this._dataStoreLicense).ExecuteScalar(
				"SELECT " + CenCoreConstants.TBL_SETTINGS_FIELD_VALUE + " FROM " + CenCoreConstants.TBL_SETTINGS +
				" WHERE " + CenCoreConstants.TBL_SETTINGS_FIELD_NID + " = @p0", intSettingID));
		}

		/// <summary>
		/// Whether the users' table holds the value already, with the number of rows that hold it.
		/// Candidates are lower case, so stored values are compared lower-cased.
		/// </summary>
		private bool ExistsInDatabase(string strSearchString, out int intCount)
		{
			intCount = Convert.ToInt32(new VNDBUtils.VNDataStore(this._dataStoreUsers).ExecuteScalar(
				"SELECT COUNT(*) FROM " + this._UniquenessTable + " WHERE LOWER(" + this._UniquenessField + ") = @p0", strSearchString));
			return intCount > 0;
		}
	}
}
