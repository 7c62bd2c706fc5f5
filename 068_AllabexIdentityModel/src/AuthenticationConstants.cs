namespace Allabex.IdentityModel
{
    public static class AuthenticationConstants
    {        
        /// <summary>
        /// Data source type. int32.
        /// </summary>
        public const string CLAIM_DATASOURCETYPE = "datasourcetype";

        /// <summary>
        /// Server
        /// </summary>
        public const string CLAIM_SERVER = "server";

        /// <summary>
        /// Database name
        /// </summary>
        public const string CLAIM_DATABASE = "database";

        /// <summary>
        /// User name. The user name this token authenticates against. In case of OIDC contains email address.
        /// </summary>
        public const string CLAIM_USERNAME = "preferred_username";

        /// <summary>
        /// Project context
        /// </summary>
        public const string CLAIM_CONTEXT = "context";

        /// <summary>
        /// Профиль, с которым выполняется авторизация. Строковое значение.
        /// </summary>
        public const string CLAIM_PROFILE = "profile_name";

        /// <summary>
        /// Header sent to the client supposed to send in response the current Refresh Token, asking for new Access Token.
        /// </summary>
        public const string HEADER_TOKEN_EXPIRED = "Token-Expired";

        /// <summary>
        /// Identity manager Uri field
        /// </summary>
        public const string CLAIM_IDM_URI = "idm_uri";

        /// <summary>
        /// ID password change days
        /// </summary>
        public const string CLAIM_IDM_PWD_CHANGE_DAYS = "idm_pwd_change_days";

        /// <summary>
        /// BO USER_KEY claim From LogIn method we set actual user key
        /// </summary>
        public const string CLAIM_USER_KEY = "user_key";
    }
}
