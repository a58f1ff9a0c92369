// Stand-in for the maker's MqUtilsNET library (event log, string and argument helpers), which is
// not available here. Only the members that WelraVan calls are written.
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

namespace MqUtilsNET
{
    /// <summary>
    /// Writes the library's log lines to System.Diagnostics.Trace in place of the Windows event log.
    /// </summary>
    public static class MqEventLog
    {
        public enum EventLogLevel
        {
            Error = 1,
            Basic = 2,
            Verbose = 3,
            Debugging = 4,
            H = 5,
            cenLogDetailedDebug = 6
        }

        public static void LogInformation(string sMessage, EventLogLevel eLevel = EventLogLevel.Basic)
        {
            Trace.WriteLine("[" + eLevel + "] " + sMessage);
        }

        public static void LogWarning(string sMessage)
        {
            Trace.TraceWarning(sMessage);
        }

        public static Exception LogError(Exception oEx)
        {
            Trace.TraceError(oEx.ToString());
            return oEx;
        }
    }

    public class VNString
    {
        /// <summary>
        /// Makes a SQL string literal of the value.
        /// </summary>
        public static string SurroundSingleQuote(string sValue)
        {
            return "'" + (sValue ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Escapes the characters that separate a property string ("name=value;name=value") with a
        /// backslash, so that MqArguments.Parse gives the value back whole.
        /// </summary>
        public static string PropStringEncode(string sValue)
        {
            return (sValue ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace("=", "\\=");
        }
    }

    public static class MqArguments
    {
        /// <summary>
        /// Reads a property string of "name=value" pairs separated by cDelim into a table. A
        /// backslash makes the character after it part of the name or value (see
        /// VNString.PropStringEncode).
        /// </summary>
        public static Hashtable Parse(string sArguments, char cDelim)
        {
            Hashtable oArgs = new Hashtable();
            StringBuilder sbName = new StringBuilder();
            StringBuilder sbValue = null;
            string s = sArguments ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                StringBuilder sbCurrent = sbValue ?? sbName;
                if (c == '\\' && i + 1 < s.Length)
                {
                    sbCurrent.Append(s[++i]);
                }
                else if (c == cDelim)
                {
                    AddPair(oArgs, sbName, sbValue);
                    sbName = new StringBuilder();
                    sbValue = null;
                }
                else if (c == '=' && sbValue == null)
                {
                    sbValue = new StringBuilder();
                }
                else
                {
                    sbCurrent.Append(c);
                }
            }
            AddPair(oArgs, sbName, sbValue);
            return oArgs;
        }

        private static void AddPair(Hashtable oArgs, StringBuilder sbName, StringBuilder sbValue)
        {
            if (sbName.Length > 0 || sbValue != null)
            {
                oArgs[sbName.ToString()] = sbValue == null ? "" : sbValue.ToString();
            }
        }
    }

    public static class MqException
    {
        public static Exception Wrap(Exception oEx)
        {
            return new Exception(oEx.Message, oEx);
        }
    }

    /// <summary>
    /// The maker's decoder of the hidden strings in its service files. It is not rebuilt: nothing
    /// is decoded here.
    /// </summary>
    public static class MqHexDecode
    {
        public static string Decode(string sEncoded)
        {
            throw new NotSupportedException("MqHexDecode is a stand-in: hidden strings are not decoded.");
        }
    }
}
