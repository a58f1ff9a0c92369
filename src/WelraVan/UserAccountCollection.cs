/*
 * Finds user accounts by querying the users table for the first row whose given field equals a
 * value, then builds a UserAccount from the returned ID. FirstWithJobTitle turns a job-title name
 * into its choice ID through the users project's Job Title field and then runs that search as a
 * numeric match.
 */
using System;
using System.Globalization;
using VNDBUtils;
using MqUtilsNET;

namespace WelraVan
{
    internal class UserAccountCollection
    {
        private MqCensusSessionCore m_oCenSess;
        public UserAccountCollection(MqCensusSessionCore oCenSess)
        {
            m_oCenSess = oCenSess;
        }

        public UserAccount FindFirst(string sMatchFieldName, string sMatchFieldValue, bool bNumericValue)
        {
            UserAccount oAccount = null;
            try
            {
                int iUserID=0;

                // Text values are quoted with any inner single quotes doubled. Numeric values must
                // parse under the invariant culture and are rewritten in canonical form, so
                // "1,000" becomes 1000; otherwise an ArgumentException is thrown, logged below,
                // and null is returned.
                if (!bNumericValue)
                {
                    sMatchFieldValue = "'" + (sMatchFieldValue ?? "").Replace("'", "''") + "'";
                }
                else
                {
                    decimal dNumericValue;
                    if (!decimal.TryParse(sMatchFieldValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dNumericValue))
                    {
                        throw new ArgumentException("Value is not numeric: " + sMatchFieldValue, "sMatchFieldValue");
                    }
                    sMatchFieldValue = dNumericValue.ToString(CultureInfo.InvariantCulture);
                }

                // Doubling any ] keeps the field name inside its bracketed identifier.
                string sFieldName = (sMatchFieldName ?? "").Replace("]", "]]");

                string sSQL = "SELECT TOP 1 [" + UserAccount.FLD_ID + "] FROM [tblUser] WHERE [" + sFieldName + "]=" + sMatchFieldValue;
                iUserID = MqCenUtilsNET.MqCenUtils.IfNullL (m_oCenSess.DataStore (VNProject.DataStoreType.cenUsers).ExecuteScalar(sSQL));
                // A zero ID is treated as no match, so the method returns null.
                if(iUserID!=0)
                {
                    oAccount = new UserAccount(m_oCenSess, iUserID);
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return oAccount;
        }

     	public UserAccount FirstWithJobTitle(string sJobTitleName)
		{
            UserAccount oUserAccount = null;

			try
			{
                VNProject oUsersProject = m_oCenSess.Projects.GetUsersProject();
                VNDBUtils.Field oField = oUsersProject.Fields.GetField("Job Title");
                MqEventLog.LogWarning("here " + (oField == null));
				if (oField != null)
				{
                    VNDBUtils.ChoiceTable oChoiceVals = oField.ChoiceValues;
                    MqEventLog.LogWarning("here 2"+(oChoiceVals == null));
					// The title is matched by its choice ID, so the search below is numeric and
					// runs on the field's Name.
					int iJobTitleID = oChoiceVals.GetID(sJobTitleName);
					MqEventLog.LogWarning("iJobTitleID:"+iJobTitleID);
                    oUserAccount = this.FindFirst(oField.Name, iJobTitleID.ToString(), true);
				}
				else
				{
				  MqEventLog.LogWarning("FirstWithJobTitle: No field found with name:Job Title");
				}

                return oUserAccount;
			}
			catch (Exception ex)
			{
			 MqEventLog.LogError(ex);
            return oUserAccount;
			}
		}
    }
}
