namespace WelraVan
{
    /// <summary>
    /// Project template identifiers, each member given an explicit numeric value.
    /// </summary>
    public enum ProjTemplate
    {
        /// <summary>
        /// The value is explicit, so reordering or adding members never changes it. Keep it fixed
        /// wherever it is compared or stored as a number.
        /// </summary>
        Users = 8
    }

    /// <summary>
    /// Constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Table Name for User
        /// </summary>
        public const string TBL_USER = "tblUser";
        /// <summary>
        /// Email Field for User
        /// </summary>
        public const string TBL_USER_EMAIL_FIELD = "tEmailName";
        /// <summary>
        /// Email2 Field for User
        /// </summary>
        public const string TBL_USER_EMAIL2_FIELD = "E_mail_2";
        /// <summary>
        /// Email3 Field for User
        /// </summary>
        public const string TBL_USER_EMAIL3_FIELD = "E_mail_3";
        /// <summary>
        /// Email4 Field for User
        /// </summary>
        public const string TBL_USER_EMAIL4_FIELD = "E_mail_4";
        /// <summary>
        /// Email5 Field for User
        /// </summary>
        public const string TBL_USER_EMAIL5_FIELD = "E_mail_5";
        /// <summary>
        /// ID Field for User
        /// </summary>
        public const string TBL_USER_ID_FIELD = "nID";
        /// <summary>
        /// UserName Field for User
        /// </summary>
        public const string TBL_USER_USERNAME_FIELD = "tUserName";
        /// <summary>
        /// PasswordResetToken Field for User
        /// </summary>
        public const string TBL_USER_PWD_RESET_TOKEN_FIELD = "Password_Reset_Token";

        /// <summary>
        /// Table Name for tlbSettings
        /// </summary>
        public const string TBL_SETTINGS = "tblSettings";

        /// <summary>
        /// Field ID for tlbSettings
        /// </summary>
        public const string TBL_SETTINGS_FIELD_NID = "nID";
        /// <summary>
        /// Field Value for tlbSettings
        /// </summary>
        public const string TBL_SETTINGS_FIELD_VALUE = "tValue";

        /// <summary>
        /// RedirURL string to query string
        /// </summary>
        public const string QS_REDIR_URL = "rd";

        /// <summary>
        /// Session
        /// </summary>
        public const string CEN_SESS_CORE_VAR = "CensusSessionCore";

        /// <summary>
        /// User Access Name
        /// </summary>
        public const string USR_ACC_NAME = "UserAccessName";

        /// <summary>
        /// User Access Token
        /// </summary>
        public const string USR_ACC_TOKEN = "UserAccessToken";

        /// <summary>
        /// Server HTTPS var
        /// </summary>
        public const string SVR_VAR_HTTPS = "HTTPS";

        /// <summary>
        /// ON value
        /// </summary>
        public const string SVR_VAR_HTTPS_ON = "ON";

        /// <summary>
        /// Server Server Name var
        /// </summary>
        public const string SVR_VAR_SERVER_NAME = "SERVER_NAME";

        /// <summary>
        /// Server Server Port var
        /// </summary>
        public const string SVR_VAR_SERVER_PORT = "SERVER_PORT";

        /// <summary>
        /// Server Script Name var
        /// </summary>
        public const string SVR_VAR_SCRIPT_NAME = "SCRIPT_NAME";

        /// <summary>
        /// Server Query String var
        /// </summary>
        public const string SVR_VAR_QUERY_STRING = "QUERY_STRING";

        /// <summary>
        /// Server Logon User var
        /// </summary>
        public const string SVR_VAR_LOGON_USER = "LOGON_USER";

        /// <summary>
        /// Server Auth User var
        /// </summary>
        public const string SVR_VAR_AUTH_USER = "AUTH_USER";

        //Protocol
        public const string PROTOCOL_HTTP = "http";
        /// <summary>
        /// Lowercase scheme names. The HTTPS server variable name above and its "ON" value are
        /// uppercase and are separate constants.
        /// </summary>
        public const string PROTOCOL_HTTPS = "https";

        //Authentication types
        public const int AUTH_TYPE_ACTIVE_DIRECTORY = 2;

        //querystring Parameters
        public const string QRY_STR_OUTPUT = "output";
        /// <summary>
        /// These are the literal parameter names as they appear in the query string. Renaming one
        /// changes which URLs carry that parameter.
        /// </summary>
        public const string QRY_STR_MODE = "m";
        public const string QRY_STR_FROM = "from";
        public const string QRY_STR_COND = "Cond";
        public const string QRY_STR_TGT = "Target";

        //querystring Parameter Values
        public const string SRC_MODE_SQL = "1";
        /// <summary>
        /// Values are strings, not ints, so they match raw query string text directly. Mode "1" is
        /// the SQL source and output "2" is XML.
        /// </summary>
        public const string OUTPUT_MODE_XML = "2";
    }
}
