/*
 * Contract for resolving formulas. Initialize receives two data stores, and ResolveFormula turns
 * an email-information string into a result string. The properties set the pattern table and its
 * pattern, replacement and condition fields, the condition and replacement values, default formula
 * IDs, a uniqueness table and field, and an email flag.
 */
using System.Runtime.InteropServices;
using MqDBTools404;

namespace WelraVan
{
    [GuidAttribute("E07D3268-F375-48ED-89E3-D342E0E60BE4")]
    public interface IMqFormula
    {
        string ResolveFormula(string strEmailInfo);

        void Initialize(CMqDataStore pDSUsers, CMqDataStore pDSLic);

        #region Class Properties

        // ************************ Get/Set Methods *******************//
        string PatternTable
        {
            get;
            set;
        }

        string TablePatternField
        {
            get;
            set;
        }

        string TablePatternReplaceField
        {
            get;
            set;
        }

        string TableConditionField
        {
            get;
            set;
        }
        string ConditionValue
        {
            get;
            set;
        }
        string PatternReplace
        {
            get;
            set;
        }
        int DefaultFormulaID
        {
            get;
            set;
        }
        int DefaultFormulaReplaceID
        {
            get;
            set;
        }
        string UniquenessField
        {
            get;
            set;
        }
        string UniquenessTable
        {
            get;
            set;
        }

        bool IsEmail
        {
            get;
            set;
        }

        #endregion
    }

}
