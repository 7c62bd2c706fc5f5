/*
 * Carries two values of an OpenID Connect configuration, the authorize endpoint and the supported
 * code challenge methods; the parameterless constructor leaves both null.
 */
namespace Allabex.IdentityModel.Configuration
{
    public class OidcConfiguration
    {
        public string AuthorizeEndpoint { get; set; }
        public string[] CodeChallengeMethodsSupported { get; set; }

        public OidcConfiguration() { }
        public OidcConfiguration(string authorizeEndpoint,string[] codeChallengeMethodsSupported)
        {
            AuthorizeEndpoint = authorizeEndpoint;
            CodeChallengeMethodsSupported = codeChallengeMethodsSupported;
        }
    }
}
