/*
 * Loads the rows of tblSettings in Licenses_mdb into a list of SettingParameter objects through a
 * VNProject query, then builds GSuiteCredentials from that list and caches them in
 * SessionResources. GetGSuiteSettings loads the list itself when it is empty, so callers can use
 * it on its own.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Entities.Common;

using MqUtilsNET;
using MqCenX20;

namespace WelraVan
{
    /// <summary>
    /// Class to manage the settings parameters
    /// </summary>
    public class SettingsManager
    {
        private VNProject _project;
        private IMqCenApp m_oCenApp;
        private List<SettingParameter> _settingParameters;

        public SettingsManager(IMqCenApp oCenApp)
        {
            try
            {
                _settingParameters = new List<SettingParameter>();
                m_oCenApp = oCenApp;
                _project = new VNProject(m_oCenApp.CurrentProject, new MqCensusSessionCore());
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the caller still receives the object even if
                // a step failed.
                MqEventLog.LogError(ex);
            }
        }

        public void GetSettings()
        {
            StringBuilder _sbSql = new StringBuilder();
            _sbSql.Append(@"SELECT * ");
            _sbSql.Append(@" FROM [Licenses_mdb].[dbo].[tblSettings] ");

            using (DataSet _ds = _project.ExecuteQuery(_sbSql.ToString()))
            {
                // Each call appends to _settingParameters without clearing it, so calling
                // GetSettings twice lists every row twice.
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    // An empty nType, such as a database null gives through ToString, becomes 0;
                    // an empty or non-numeric nId makes Convert.ToInt32 throw.
                    _settingParameters.Add(new SettingParameter()
                    {
                        nId = Convert.ToInt32(_dr["nId"].ToString()),
                        tValue = _dr["tValue"].ToString(),
                        tName = _dr["tName"].ToString(),
                        Description = _dr["tDescription"].ToString(),
                        tValidationRule = _dr["tValidationRule"].ToString(),
                        nType = _dr["nType"].ToString() != string.Empty ? Convert.ToInt32(_dr["nType"].ToString()) : 0
                    });
                }
            }
        }

        public void GetGSuiteSettings()
        {
            // Credentials are built once per process; once stored in SessionResources, later calls
            // do nothing even if the settings change.
            if (SessionResources.GSuiteCredentials == null)
            {
                GSuiteCredentials oCredentials = new GSuiteCredentials();

                if (_settingParameters.Count == 0) this.GetSettings();

                // A setting missing from the rows leaves its property unset; if an id appears more
                // than once, the last row wins.
                foreach (SettingParameter _param in _settingParameters)
                {
                    switch (_param.nId)
                    {
                        case 469:
                            oCredentials.API_DirectoryCustomerId = _param.tValue;
                            break;
                        case 470:
                            oCredentials.API_DirectoryKEY = _param.tValue;
                            break;
                    }
                }
                SessionResources.GSuiteCredentials = oCredentials;
            }
        }
    }
}
