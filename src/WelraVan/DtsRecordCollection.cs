/*
 * Acts on a project's records for a session. Copy copies each ID that GetIDs returns for the
 * conditions through the project's record manager, using the default values. GetRecord wraps one
 * ID in a DtsRecord.
 */
using MqCenInt;
using MqDBTools404;
namespace WelraVan
{
	public partial class DtsRecordCollection
	{
		MqCensusSessionCore m_oCenSession;
		VNProject m_oProject;
		
		public DtsRecordCollection(MqCensusSessionCore oCenSession, VNProject oProject)
		{
			m_oCenSession = oCenSession;
			m_oProject = oProject;
		}

		public bool Copy(string sWhereMeetConditions, string sDefaultValues)
		{
			if (m_oProject != null)
			{
				IMqERecordsMgr recordsObject = (IMqERecordsMgr)m_oProject.MqProject.Record ;
				int[] rIDs = GetIDs(sWhereMeetConditions);

				foreach (int id in rIDs)
				{
					recordsObject.Copy(id, sDefaultValues);
				}
			}
			// Returns true even when the project is null, and the int results of the record copies
			// are discarded.
			return true;
		}

        public DtsRecord GetRecord(int iRecordID)
		{
			return new DtsRecord(m_oCenSession, m_oProject, iRecordID);
		}		
	}
}
