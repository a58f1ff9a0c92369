/*
 * Derives a lower-cased identifier from input text that ExistsInDatabase reports as free, by
 * running the text through pairs of regular-expression patterns and replacements. The pairs come
 * from GetPattern. When that returns null, they come instead from two settings values read by
 * DefaultFormulaID and DefaultFormulaReplaceID and split on ';'. ResolveFormula tries each pair's
 * plain result first, then widens any single-digit quantifier in the pattern, and last appends a
 * number to the final taken candidate.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace WelraVan
{
	/// <summary>
	/// One pattern and the replacement text that Regex.Replace substitutes for its matches.
	/// </summary>
	public struct Patterns
	{
		private string	_Pattern;
		private string	_PatternReplace;

		public string Pattern
		{
			get { return _Pattern; }
			set { this._Pattern = value;}
		}

		public string PatternReplace
		{
			get { return _PatternReplace; }
			set{ this._PatternReplace = value; }
		}
	}

	[GuidAttribute("6CA9794C-2FEB-4882-8BBD-347AE52E9A28")]
	public partial class MqFormula : IMqFormula
	{
		#region Var declaration
		const char PATTERN_SEPARATOR									=	';';
		const string AMOUNT_FORMULA_AND_FORMULAREPLACE_DIFFER			=	"The amount of formulas and the amount of pattern replace criterias are different.";
		const string MSG_MISSING_PATTERN_INFO							=	"There are missing parameters to retrieve the formula.";
		const string MSG_EMPTY_SETTINGS_PATTERN_ID						=	"The default formula was not passed correctly.";

		private string		_PatternReplace				=	string.Empty;
                MqDBTools404.CMqDataStore _dataStoreUsers               = new MqDBTools404.CMqDataStore();
                MqDBTools404.CMqDataStore _dataStoreLicense             = new MqDBTools404.CMqDataStore();
		private string		_PatternTable				=	string.Empty;
		private string		_TablePatternField			=	string.Empty;
		private string		_TablePatternReplaceField	=	string.Empty;
		private string		_TableConditionField		=	string.Empty;
		private string		_ConditionValue				=	string.Empty;
		MqDBTools404.cenDSConnectionReturnEnum refDSCon = MqDBTools404.cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;
		private int			_DefaultFormulaID			=	0;
		private int			_DefaultFormulaReplaceID	=	0;
		private string		_UniquenessField			=	string.Empty;
		private string		_UniquenessTable			=	string.Empty;
		private bool		_IsEmail					=	false;
		#endregion
		#region Properties
		public string PatternTable
		{ 
			get { return this._PatternTable; }
			set { this._PatternTable = value; }
		}
		public string TablePatternField
		{ 
			get { return this._TablePatternField; }
			set { this._TablePatternField = value; }
		}
		public string TablePatternReplaceField
		{ 
			get { return this._TablePatternReplaceField; }
			set { this._TablePatternReplaceField = value; }
		}
		public string TableConditionField
		{ 
			get { return this._TableConditionField; }
			set { this._TableConditionField = value; }
		}
		public string ConditionValue
		{ 
			get { return this._ConditionValue; }
			set { this._ConditionValue = value; }
		}
		public string PatternReplace
		{ 
			get { return this._PatternReplace; }
			set { this._PatternReplace = value; }
		}
		public int DefaultFormulaID
		{ 
			get { return this._DefaultFormulaID; }
			set { this._DefaultFormulaID = value; }
		}
		public int DefaultFormulaReplaceID
		{ 
			get { return this._DefaultFormulaReplaceID; }
			set { this._DefaultFormulaReplaceID = value; }
		}

		public string UniquenessField
		{ 
			get { return this._UniquenessField; }
			set { this._UniquenessField = value; }
		}
		public string UniquenessTable
		{ 
			get { return this._UniquenessTable; }
			set { this._UniquenessTable = value; }
		}
		/// <summary>
		/// If the uniqueness field is an email field, the serial number is inserted
		/// before the '@' instead of being appended at the end.
		/// </summary>
		public bool IsEmail
		{ 
			get { return this._IsEmail; }
			set { this._IsEmail = value; }
		}
		#endregion

		#region Functions
		/// <summary>
		/// Replaces both data stores made at construction with the caller's, exactly as passed.
		/// </summary>
		public void Initialize(MqDBTools404.CMqDataStore  pDSUsers, MqDBTools404.CMqDataStore pDSLic)
		{
			this._dataStoreUsers	=	pDSUsers;
			this._dataStoreLicense	=	pDSLic;
		}
		
		/// <summary>
		/// Example with pattern ^(\w{1})\w*\s(\w+)$ and replacement $1$2 on "Ann Lee": the first
		/// try gives "alee". If that is taken, {1} becomes {2} and then {3}, where 3 is the length
		/// of "Ann", giving "anlee" and "annlee". If those are taken too, numbering tries "annlee1"
		/// onwards.
		/// </summary>
		public string ResolveFormula(string strInfo)
		{
			Patterns[] arrPatternsTemp		=	null;
			string strCandidate				=	string.Empty;
			string strFormula				=	string.Empty;
			string strPatternTemp			=	string.Empty;
			Regex oRegex;
			int i							=	0;
			string strReturnTemp			=	string.Empty;
			/// Number to check for uniqueness before returning any false value
			int MaxLimit = 50;
			
			arrPatternsTemp = GetPattern();
			if ( arrPatternsTemp == null )
				arrPatternsTemp		=	GetDefaultPattern(this._DefaultFormulaID,this._DefaultFormulaReplaceID);
		
			// Empty input returns string.Empty without any lookup; null is not equal to
			// string.Empty, so it reaches Regex.Replace, which throws.
			if ( strInfo != string.Empty )
			{	
				foreach(Patterns pattern in arrPatternsTemp)
				{
					oRegex		= new	Regex(pattern.Pattern);
					strCandidate		= oRegex.Replace(strInfo, pattern.PatternReplace).ToLower();
	
					// A free candidate ends the search with strCandidate set. A taken one becomes
					// strReturnTemp, the base for numbering, and strCandidate is cleared so the
					// checks below can tell the two cases apart.
					if ( !ExistsInDatabase(strCandidate) ) break;
					strReturnTemp = strCandidate;
					strCandidate = "";

					if ( strCandidate.Equals(""))
					{	
						// j runs from 2 to the length of the first run of ASCII letters in
						// strInfo; input with no letters skips widening entirely.
						for (int j = 2; j <= Regex.Match(strInfo, @"([a-zA-Z]+)").Value.Length; j++)
						{
							// Every one-digit quantifier in braces is rewritten to {j}; unlike the
							// first try, this regex ignores case.
							if (Regex.Match(pattern.Pattern, @"{\d}").Success)
							{
								oRegex		= new Regex(@"{\d}");
								strPatternTemp	= oRegex.Replace(pattern.Pattern,"{" + j.ToString() + "}" );
								oRegex		= new Regex(strPatternTemp, RegexOptions.IgnoreCase);
								strCandidate		= oRegex.Replace(strInfo, pattern.PatternReplace ).ToLower();

								// The two-argument overload also sets i, which becomes the
								// starting number for the numbering pass.
								if ( !ExistsInDatabase(strCandidate, out i) ) break;
								strReturnTemp = strCandidate;
								strCandidate = "";
							}
						}
					}

					// A free candidate stops the outer loop before any later pattern is tried.
					if ( !strCandidate.Equals("") ) break;	
				}

				if ( strCandidate.Equals(""))
				{
					strCandidate		=	strReturnTemp;
					// Together with the increment at the top of the loop, this makes the first
					// suffix equal to i, or 1 when i is 0; with i = 3 the first try is the base
					// plus "3".
					if ( i > 0 ) i--;
					// Stops once i passes MaxLimit (50) and returns that round's candidate whether
					// or not it exists.
					do 
					{
						i++;
						// With IsEmail set and the first '@' past index 0, the number goes before
						// every '@': "ann@host" with i = 2 becomes "ann2@host". Otherwise the
						// number is appended.
						if ( ( strReturnTemp.IndexOf('@') > 0 ) && ( this.IsEmail ) )			// Means it is an email field
						{
							strCandidate = strReturnTemp.Replace(Convert.ToString('@'),string.Concat(i.ToString(),Convert.ToString('@')));
						}
						else
						{
							strCandidate = strReturnTemp + i.ToString();
						}
					} while (ExistsInDatabase(strCandidate) && i <= MaxLimit );
				}
			}

			return strCandidate;
		}
		#endregion

		#region Private functions
		/// <summary>
		/// An ID of 0 on either side throws before either settings value is read.
		/// </summary>
		private Patterns[] GetDefaultPattern(int intSettingPatternID, int intSettingPatternReplaceID)
		{
			if ( intSettingPatternID.Equals(0) || intSettingPatternReplaceID.Equals(0))
				throw new Exception(MSG_EMPTY_SETTINGS_PATTERN_ID);

			return CreatePatternsArray(this.GetSettingsValue(intSettingPatternID),
				this.GetSettingsValue(intSettingPatternReplaceID));
		}
		/// <summary>
		/// Pairs the n-th ';'-separated pattern with the n-th replacement. For example, "a;b" with
		/// "x;y" gives (a,x) and (b,y), while "a;b" with "x" throws because the counts differ.
		/// </summary>
		private Patterns[] CreatePatternsArray( string pPattern, string pPatternReplace)
		{
			string [] arrPatternsTemp		=	null;
			string [] arrPatternsReplace	=	null;
			Patterns [] arrReturnPatterns	=	null;

			arrPatternsTemp		=	pPattern.Split(PATTERN_SEPARATOR);
			arrPatternsReplace	=	pPatternReplace.Split(PATTERN_SEPARATOR);

			if ( arrPatternsTemp.Length == arrPatternsReplace.Length )
			{
				arrReturnPatterns	=	new Patterns[arrPatternsTemp.Length];
				for (int i = 0; i < arrPatternsTemp.Length; i++)
				{
					arrReturnPatterns[i]					=	new Patterns();
					arrReturnPatterns[i].Pattern			=	arrPatternsTemp[i];
					arrReturnPatterns[i].PatternReplace		=	arrPatternsReplace[i];									
				}
			}
			else
				throw new Exception(AMOUNT_FORMULA_AND_FORMULAREPLACE_DIFFER);

			return arrReturnPatterns;
		}
		/// <summary>
		/// For callers that do not need the number the overload returns through its out parameter.
		/// </summary>
		private bool ExistsInDatabase(string strSearchString)
		{
				int i	=	0;
				return ExistsInDatabase(strSearchString, out i);
		}

		
		#endregion
	}
}
