/*
 * Tells whether a value is already present in a given column of a table. Init stores the table, ID
 * column, value column and data store, and it must run before Exists. Exists builds a SELECT of
 * the ID column filtered on the value and runs it on the store's connection.
 */
using System;
using ADODB;
using MqDBTools404;
using MqCenUtilsNET;
using MqUtilsNET;
using System.Runtime.InteropServices;

namespace WelraVan
{
  /// <summary>
  /// Check if the value to insert/update already exist
  /// </summary>
  /// 
  /// 1.13.5.8  06-Oct-2010  New class
  /// 3.0.4.0   18-Nov-2010  Bug in init signature
  /// 
  [ComVisible(true)]
  internal class VNUniqueRecord
  {
      #region VARIABLES
      private string m_sTableNameToCheck = "";
      private string m_sIDFldName = "";
      private string m_sUniqueValueFldName = "";
      private CMqDataStore m_dsDatastore;
      #endregion

      #region pulic methods

      [ComVisible(true)]
      public void Init(string sTableNameToCheck, string sIDFldName, string sUniqueValueFldName, CMqDataStore dsDatastore)
      {
          this.m_sTableNameToCheck = sTableNameToCheck;
          this.m_sIDFldName = sIDFldName;
          this.m_sUniqueValueFldName = sUniqueValueFldName;
          this.m_dsDatastore = dsDatastore;
      }

      [ComVisible(true)]
      public bool Exists(string sUniqueValue, out int iExistingID, int iExcludeID = 0, string sAdditionalWhere="")
      {
          try
          {
              bool ret = false;
              iExistingID = 0;

              // Example: with table tblUser, ID column nID and value column tUserName,
              // Exists("a'b", out id, 7) runs SELECT [nID] FROM [tblUser] WHERE [tUserName]='a''b'
              // AND [nID]<>7.
              string sqlQ = "SELECT ["+ m_sIDFldName +"] FROM ["+ m_sTableNameToCheck +"] WHERE ["+ m_sUniqueValueFldName +"]='"+ sUniqueValue.Replace("'", "''") +"'";
              // A positive iExcludeID leaves out that record, so an update does not match itself;
              // 0 or less checks all rows.
              if (iExcludeID > 0)
                  sqlQ += " AND [" + m_sIDFldName + "]<>"+ iExcludeID;
              if (sAdditionalWhere != "")
                  sqlQ += " AND (" + sAdditionalWhere + ")";

              cenDSConnectionReturnEnum rOpenConnection = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
              object affected = null;
              _Recordset set = m_dsDatastore.GetConnection(ref rOpenConnection).Execute(sqlQ, out affected, 0);
              // Only the first matching row's ID is reported; any further matches are ignored.
              if (!set.EOF)
              {
                  ret = true;
                  iExistingID = MqCenUtils.IfNullL(set.Fields[m_sIDFldName]);
              }

              set.Close();

              return ret;
          }
          catch (Exception er)
          {
              MqEventLog.LogError(er);
              iExistingID = 0;
              return false;
          }
      }
      #endregion

  }
}
