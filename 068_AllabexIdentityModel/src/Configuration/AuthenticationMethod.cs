namespace Allabex.IdentityModel.Configuration
{
    public enum AuthenticationMethod
    {
        /// <summary>
        /// The member order fixes the underlying values, DBMS = 0 through OpenIdConnect = 3, so
        /// reordering changes any stored numbers.
        /// </summary>
        DBMS,
        BuiltInJwtBearer,
        SingleUserJwtBearer,
        OpenIdConnect,
        Mixed,
        ADonly,
        /// <summary>
        /// By the tokens of the authentication service (its OpenID Connect provider); added last, so the
        /// numbers of the others stay.
        /// </summary>
        AuthenticationService
    }
}
