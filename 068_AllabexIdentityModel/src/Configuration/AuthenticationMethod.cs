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
        ADonly
    }
}
