/*
 * Holds field values in two separate stores. Add builds an ordered list that ToStringIDs turns
 * into ID=value pairs, while Load parses a URL-encoded, delimited string into a table that
 * GetValue searches by name or field ID. Values added with Add are not visible to GetValue, and
 * GetValue needs Load to have succeeded first; before that the table is null and GetValue logs the
 * error and returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MqDBTools404;
using MqUtilsNET;
using MqCenX20;
using MqCenUtilsNET;
using System.Web;
using System.Collections;

namespace WelraVan
{
    public class VNFldValueCollection
    {
        Hashtable m_FldVals;
        List<VNFldValue> m_lstFldValues = new List<VNFldValue>();

        /// <summary>
        /// A null field is skipped with no error; the field caption becomes the GlobalID and the
        /// field ID becomes the key that ToStringIDs writes.
        /// </summary>
        public void Add(CMqField oFld, object Value)
        {
            if (oFld != null)
            {
                VNFldValue oNewFldVal = new VNFldValue();
                oNewFldVal.GlobalID = oFld.OriginalFieldCaption;
                oNewFldVal.ID = oFld.FieldID;
                oNewFldVal.Value = Value;
                m_lstFldValues.Add(oNewFldVal);
            }
        }

        public string ToStringIDs()
        {
            string[] strFldVals = new string[m_lstFldValues.Count];
            VNString oVNString = new VNString();
            VNFldValue fldVal;
            for (int i = 0; i < m_lstFldValues.Count; i++)
            {
                fldVal = m_lstFldValues[i];
                // Pairs come out in insertion order as ID=encoded value, joined by semicolons, for
                // example fields 5 and 9 give "5=…;9=…".
                strFldVals[i] = fldVal.ID + "=" + VNString.PropStringEncode(fldVal.Value.ToString());
            }

            return String.Join(";", strFldVals);
        }

        public bool Load(string sFldVals, char sDelim)
        {
            try
            {
                // The whole string is URL-decoded before it is split on the given delimiter; a
                // parse error is logged, returns false and leaves any earlier table in place.
                m_FldVals = MqArguments.Parse(HttpUtility.UrlDecode(sFldVals), sDelim);
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        public string GetValue(string sFieldName, CMqProject objProject)
        {
            try
            {
                string sValue = "";

                bool bFound = false;
                bool bLastField = false;
                int i = 0;

                // An exact key match on the name wins; otherwise the name is resolved to field IDs
                // one by one.
                if (m_FldVals.ContainsKey(sFieldName))
                {
                    sValue = (string)m_FldVals[sFieldName];
                    return sValue;
                }

                // Pass i asks for the i-th field with this name, stopping at the first ID that is
                // a key in the table or when the lookup returns 0 or less; if the name matches IDs
                // 12 and 30 and only "30" was loaded, the second pass returns that value.
                while (!(bFound || bLastField))
                {
                    i = i + 1;
                    // Fresh copies are made on each pass because the lookup takes both arguments
                    // by ref.
                    string sName = sFieldName;
                    int iIndex = i;
                    int iCurrID = objProject.Fields.FindNextFieldIDByName(ref sName, ref iIndex);
                    if (iCurrID > 0)
                    {
                        if (m_FldVals.ContainsKey(iCurrID.ToString()))
                        {
                            sValue = (string)m_FldVals[iCurrID.ToString()];
                            bFound = true;
                        }
                    }
                    else
                    {
                        bLastField = true;
                    }
                }
                // Empty when nothing matches; a value that is not a string fails the cast, and the
                // catch turns that into an empty string too.
                return sValue;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        }
    }
}
