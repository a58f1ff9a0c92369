/*
 * Runs create, delete, update and read calls for records of the session's current project through
 * CMqRecordsMgr. Each method builds and initializes a new manager from the stored session and its
 * current project, makes one call and returns that call's result, so nothing is kept between
 * calls.
 */
using System;
using MqCenX20;

namespace WelraVan
{
	public class MqIssueManager
	{
        private MqCensusSessionCore _MqCensusSessionCore;

        public MqIssueManager(MqCensusSessionCore mqCensusSessionCore)
        {
            _MqCensusSessionCore = mqCensusSessionCore;
        }
        
        public Int32 CreateIssue(string RecordDataString)
        {
            IMqRecordsMgr RecordsMgr = new CMqRecordsMgr();
            RecordsMgr.Initialize((IMqCenApp)_MqCensusSessionCore.Session, _MqCensusSessionCore.CurrentProject.MqProject);
            return RecordsMgr.Add(RecordDataString, true, false);
        }

        public Boolean DeleteIssue(Int32 IssueID)
        {
            IMqRecordsMgr RecordsMgr = new CMqRecordsMgr();
            RecordsMgr.Initialize((IMqCenApp)_MqCensusSessionCore.Session, _MqCensusSessionCore.CurrentProject.MqProject);
            return RecordsMgr.DeleteRecord(IssueID, false);
        }

        public Boolean UpdateIssue(Int32 IssueID, string RecordDataString)
        {
            IMqRecordsMgr RecordsMgr = new CMqRecordsMgr();
            RecordsMgr.Initialize((IMqCenApp)_MqCensusSessionCore.Session, _MqCensusSessionCore.CurrentProject.MqProject);
            Boolean bRes = false;
            // bRes goes in by reference as false and is discarded afterwards; only Update's return
            // value reaches the caller.
            return RecordsMgr.Update(RecordDataString, IssueID, false, false, false, ref bRes);
        }

        public String GetInfo(Int32 IssueID, String fields) 
        {
            IMqRecordsMgr RecordsMgr = new CMqRecordsMgr();
            RecordsMgr.Initialize((IMqCenApp)_MqCensusSessionCore.Session, _MqCensusSessionCore.CurrentProject.MqProject);
            return RecordsMgr.GetInfo(IssueID, fields, null);
        }
	}
}
