namespace WelraVan
{
	public partial class DtsRecordCollection
	{
		/// <summary>
		/// The IDs of the project's records that meet the WHERE clause.
		/// </summary>
		public int[] GetIDs(string sWhereMeetConditions)
		{
			return new VNDtsRecords(m_oCenSession.CenSessionApp, m_oProject).GetIDs(sWhereMeetConditions);
		}
	}
}
