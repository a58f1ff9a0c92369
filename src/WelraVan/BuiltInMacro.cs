/*
 * Recognises and expands a fixed set of macros written as <Name:Argument> for the host's
 * expression engine, which reaches it through COM. The host calls Init with its application
 * object, sets Name to the full macro text and then calls Expand; IsBuiltInMacro can be called
 * first to test a name. Both routes go through ParseFullMacro, which splits the text with a regex
 * and stores the clean name and argument in instance fields that Expand then switches on. User and
 * record lookups are handed to UsersMacros and DtsRecordMacros with the census session built in
 * Init, while Days from now is computed locally.
 */
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using MqSQL10;
using MqUtilsNET;
using ADODB;
using System;

namespace WelraVan
{
    [Guid("8886f199-a174-4e85-b9e4-68692b6044a6")]
    public class BuiltInMacro : CMqMacro, _CMqMacro, IBuiltInMacro
    {
        /// <summary>
        /// Only text starting with this character is tried against the regex, and the seven names
        /// below are the only clean names ParseFullMacro accepts.
        /// </summary>
        private const string MACRO_PREFIX = "<";
        private const string MACRO_GROUP_MEMBERS = "Group Members";
        private const string MACRO_SUPERVISOR_OF = "Supervisor of";
        private const string MACRO_JOB_TITLE = "Job Title";
        private const string MACRO_TEACHER_OF = "Teacher of";

        private const string MACRO_PARENT_EMAIL_OF = "Parent Email of";
        private const string MACRO_PARENT_NAME_OF = "Parent Name of";
        private const string MACRO_DAYS_FROM_NOW = "Days from now";
        
        
        /// <summary>
        /// Created in Init and passed to every lookup in Expand, so Init must run before Expand.
        /// </summary>
        private MqCensusSessionCore m_CenSession;

        private Regex m_RegExp;
        /// <summary>
        /// Full text of the macro to expand; it is set through Name and parsed again by each Expand
        /// call.
        /// </summary>
        private string m_sCurrentFullMacroName = "Not Named";

        /// <summary>
        /// These hold the output of the last ParseFullMacro call and are reset to empty at the
        /// start of each parse, so a failed parse never leaves values from an earlier macro.
        /// </summary>
        private string m_sCleanMacroName = "";
        private string m_sArgument1 = "";

        public BuiltInMacro()
        {
            // Both groups are greedy: in "<Supervisor of:Manager>" group 1 is "Supervisor of" and
            // group 2 is "Manager". If the argument itself holds a colon, group 1 runs to the last
            // colon, so "<Job Title:a:b>" yields "Job Title:a", which matches no known name.
            m_RegExp = new Regex(@"<(.+):(.*)>");
        }

        public void Init(object oCenApp)
        {
            m_CenSession = new MqCensusSessionCore((MqCenX20.IMqCenApp)oCenApp);
        }

        /// <summary>
        /// Returns true only for a recognised clean name, and as a side effect overwrites the
        /// parsed name and argument fields.
        /// </summary>
        public bool IsBuiltInMacro(string sFullMacroName)
        {
            return ParseFullMacro(sFullMacroName);
        }

        //This will parse a full macro name into a macro name and argument.
        private bool ParseFullMacro(string sFullMacroName)
        {
            bool bRetVal = false;

            this.m_sCleanMacroName = "";
            this.m_sArgument1 = "";
            try
            {
                if (sFullMacroName.StartsWith(MACRO_PREFIX))
                {
                    if (m_RegExp.IsMatch(sFullMacroName))
                    {
                        Match matchPattern = m_RegExp.Match(sFullMacroName);

                        m_sCleanMacroName = matchPattern.Groups[1].Value;
                        m_sArgument1 = matchPattern.Groups[2].Value;

                        // The comparison is exact and case-sensitive, so "<job title:x>" is
                        // rejected. The argument may be empty, so "<Group Members:>" is accepted.
                        switch (m_sCleanMacroName)
                        {
                            case MACRO_GROUP_MEMBERS:
                            case MACRO_SUPERVISOR_OF:
                            case MACRO_JOB_TITLE:
                            case MACRO_TEACHER_OF:
                            case MACRO_PARENT_EMAIL_OF:
                            case MACRO_PARENT_NAME_OF:
                            case MACRO_DAYS_FROM_NOW:

                                bRetVal = true;
                                break;
                        }
                    }
                }

                MqEventLog.LogInformation("ParseFullMacro, Full Macro:" + sFullMacroName
                    + ", Identified Clean Macro Name:" + m_sCleanMacroName
                    + ", Identified Argument:" + m_sArgument1
                    + ", Ret:" + bRetVal,
                    MqEventLog.EventLogLevel.H);



                return bRetVal;
            }
            catch (System.Exception ex)
            {
                // Any exception, for example from StartsWith on a null full name, is logged and
                // reported as false.
                MqEventLog.LogError(ex);

                return bRetVal;
            }
        }

        public string Name
        {
            get
            {
                return this.m_sCurrentFullMacroName;
            }
            set
            {
                this.m_sCurrentFullMacroName = value;
            }
        }

        /// <summary>
        /// Returns an empty string when the name does not parse, matches no case, or its handler
        /// throws; otherwise it returns the handler's result.
        /// </summary>
        public object Expand(ref int iDtsRecordID, ref CMqExpression oExpression, ref Recordset recRevisionHistory)
        {
            object retObj = "";

            if (ParseFullMacro(m_sCurrentFullMacroName))
            {
                try
                {
                    switch (m_sCleanMacroName)
                    {
                        case MACRO_GROUP_MEMBERS:
                            retObj = UsersMacros.GetGroupMembers(m_CenSession, m_sArgument1);
                            break;
                        case MACRO_SUPERVISOR_OF:
                            // Record-based macros use the session's current project and the record
                            // ID passed in by the host, and forward the argument unchanged.
                            retObj = DtsRecordMacros.SupervisorOf(m_CenSession, m_CenSession.CurrentProject, iDtsRecordID, m_sArgument1);
                            break;
                        case MACRO_JOB_TITLE:
                            retObj = UsersMacros.FirstWithJobTitle(m_CenSession, m_sArgument1);
                            break;
                        case MACRO_TEACHER_OF:
                            retObj = DtsRecordMacros.TeacherOf(m_CenSession, m_CenSession.CurrentProject, iDtsRecordID, m_sArgument1);
                            break;
                        case MACRO_PARENT_EMAIL_OF:
                            retObj = DtsRecordMacros.ParentEmailOf(m_CenSession, m_CenSession.CurrentProject, iDtsRecordID, m_sArgument1);
                            break;
                        case MACRO_PARENT_NAME_OF:
                            retObj = DtsRecordMacros.ParentNameOf(m_CenSession, m_CenSession.CurrentProject, iDtsRecordID, m_sArgument1);
                            break;
                        case MACRO_DAYS_FROM_NOW:
                            System.DateTime dtNow = System.DateTime.Today;
                            // The argument is parsed as a number of days with double.Parse in the
                            // current culture and added to today's date at midnight, so "7" gives
                            // the date one week after today. A non-numeric argument throws, and
                            // the result stays empty.
                            dtNow = dtNow.AddDays(double.Parse(m_sArgument1));
                            retObj = dtNow.ToString(MqCenUtilsNET.Constants.DATE_OUTPUT_FORMAT);
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    MqEventLog.LogError(ex);
                }
            }

            MqEventLog.LogInformation("Expand, Macro:" + this.m_sCurrentFullMacroName + ", Ret:" + retObj,
                MqEventLog.EventLogLevel.H);

            return retObj;
        }

        /// <summary>
        /// FunctionName, MacroType, UsageType and ValuesSource report fixed values and discard any
        /// value that is set.
        /// </summary>
        public string FunctionName
        {
            get
            {
                return "";
            }
            set
            { }
        }

        public cenMacroTypeEnum MacroType
        {
            get { return cenMacroTypeEnum.cenMacroType_Expression; } 
            set{ }
        }

        public int UsageType
        {
            get{ return 0; }
            set { }
        }

        public string ValuesSource
        {
            get { return ""; }
        }

        /// <summary>
        /// Explicit _CMqMacro implementation, so COM callers using that interface reach the same
        /// Expand.
        /// </summary>
        Object _CMqMacro.Expand(ref Int32 iDtsRecordID, ref CMqExpression oExpression, ref Recordset recRevisionHistory)
        {
            return this.Expand( ref iDtsRecordID, ref oExpression, ref recRevisionHistory);
        }
    }
}
