using System.Data;
using System.Collections.Generic;

using MqDBTools404;
using VNDBUtils;
using MqCenX20;
using MqCenInt;

namespace WelraVan
{
    /// <summary>
    /// Copies the records of a project that meet a condition
    /// </summary>
    public class VNDtsRecords
    {
        private MqCensusSessionCore m_CenSession = null;
        private VNProject m_oProject = null;
        /// <summary>
        /// The field with this name is looked up among the project fields to find the id column and
        /// its table.
        /// </summary>
        private readonly string FLD_ID = "nID";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oCenApp"></param>
        /// <param name="oProject"></param>
        public VNDtsRecords(IMqCenApp oCenApp, VNProject oProject)
        {
            m_CenSession = new MqCensusSessionCore(oCenApp);
            m_oProject = oProject;
        }

        /// <summary>
        /// Creates copies of the records that meet some condition throughout a SQL command
        /// </summary>
        /// <param name="sWhereMeetConditions">WHERE clausule into the executable SQL command</param>
        /// <param name="sDefaultValues"></param>
        /// <returns>true</returns>
        public bool Copy(string sWhereMeetConditions, string sDefaultValues)
        {
            // With no project nothing is copied, and the method still returns true.
            if (m_oProject != null)
            {
                IMqERecordsMgr _records = (IMqERecordsMgr)m_oProject.MqProject.Record;

                int[] _ids = GetIDs(sWhereMeetConditions);

                foreach (int _id in _ids)
                {
                    // Copies once per returned id, so an id listed twice is copied twice.
                    _records.Copy(_id, sDefaultValues);
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the ids of the records that meet the passing WHERE clausule
        /// </summary>
        /// <param name="sWhereMeetConditions"></param>
        /// <returns></returns>
        public int[] GetIDs(string sWhereMeetConditions)
        {
            VNFieldCollection _fields = new VNFieldCollection(m_oProject.MqProject.Fields);
            CMqField _oField = _fields.GetField(FLD_ID, TableRelationshipType.trtAny);

            // The condition is appended verbatim after WHERE and must be a complete SQL condition.
            // An empty string leaves a bare WHERE.
            string sCommandSQL = @"SELECT [" + _oField.FieldName + "] FROM [" + _oField.TableName + "] WHERE " + sWhereMeetConditions;

            DataSet _oDataSet = m_oProject.ExecuteQuery(sCommandSQL);

            List<int> _ids = new List<int>();

            using (DataTableReader _reader = _oDataSet.CreateDataReader())
            {
                while(_reader.Read())
                {
                    // The first column must hold non-null integers, or GetInt32 throws.
                    _ids.Add(_reader.GetInt32(0));
                }
            }

            return _ids.ToArray();
        }
    }
}
