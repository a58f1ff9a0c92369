using System.Linq;

namespace WelraVan
{
	public static class CenCoreConstants
	{
		public const string TBL_USER_EMAIL_FIELD = "tEmailName";

		// Alternate emails
		public const string TBL_USER_EMAIL2_FIELD = "E_mail_2";
		public const string TBL_USER_EMAIL3_FIELD = "E_mail_3";
		public const string TBL_USER_EMAIL4_FIELD = "E_mail_4";
		public const string TBL_USER_EMAIL5_FIELD = "E_mail_5";

		/// <summary>
		/// The user id column shares the name nID with the settings key column.
		/// </summary>
		public const string TBL_USER_ID_FIELD = "nID";

		/// <summary>
		/// Holds the GUID to be used with password reset tokens
		/// </summary>
		public const string TBL_USER_PWD_RESET_TOKEN_FIELD = "Password_Reset_Token";

		public const string TBL_SETTINGS = "tblSettings";
		public const string TBL_SETTINGS_FIELD_NID = "nID";
		public const string TBL_SETTINGS_FIELD_VALUE = "tValue";

		/// <summary>
		/// Query string key that carries the redirect target after a page action.
		/// </summary>
		public const string QS_REDIR_URL = "rd";

		/// <summary>
		/// Session key under which the core session object is stored.
		/// </summary>
		public const string CEN_SESS_CORE_VAR = "CensusSessionCore";

		public const string USR_ACC_NAME = "UserAccessName";
		public const string USR_ACC_TOKEN = "UserAccessToken";

		/// <summary>
		/// Server variable names are read from the request. HTTPS is compared with "ON" to pick the
		/// protocol.
		/// </summary>
		public const string SVR_VAR_HTTPS = "HTTPS";
		public const string SVR_VAR_HTTPS_ON = "ON";
		public const string SVR_VAR_SERVER_NAME = "SERVER_NAME";
		public const string SVR_VAR_SERVER_PORT = "SERVER_PORT";
		public const string SVR_VAR_SCRIPT_NAME = "SCRIPT_NAME";
		public const string SVR_VAR_QUERY_STRING = "QUERY_STRING";
		public const string SVR_VAR_LOGON_USER = "LOGON_USER";
		public const string SVR_VAR_AUTH_USER = "AUTH_USER";

		public const string PROTOCOL_HTTP = "http";
		public const string PROTOCOL_HTTPS = "https";

		/// <summary>
		/// Only this authentication type value is named here.
		/// </summary>
		public const int AUTH_TYPE_ACTIVE_DIRECTORY = 2;

		/// <summary>
		/// Query string for identifying output format to be rendered
		/// </summary>
		public const string QRY_STR_OUTPUT = "output";

		/// <summary>
		/// Query string for identifying source mode (whether from sql or a collection of Ids
		/// </summary>
		public const string QRY_STR_MODE = "m";
		/// <summary>
		/// Query string for identifying the source SQL Statement
		/// </summary>
		public const string QRY_STR_FROM = "from";
		/// <summary>
		/// Query string for identifying the conditions string
		/// </summary>
		public const string QRY_STR_COND = "Cond";
		/// <summary>
		/// Query string for identifying the commands target (currently set to ajax)
		/// </summary>
		public const string QRY_STR_TGT = "Target";

		/// <summary>
		/// Expected value of the "m" key when the source is an SQL statement.
		/// </summary>
		public const string SRC_MODE_SQL = "1";
		/// <summary>
		/// Expected value of the "output" key when XML output is wanted.
		/// </summary>
		public const string OUTPUT_MODE_XML = "2";
	}
}
