namespace Allabex.Services.Common.Models
{
    /// <summary>
    /// Tokens issued by the identity provider, or the error that prevented it.
    /// </summary>
    public class TokenResponseModel : BaseResponseModel
    {
        public TokenResponseModel(string accessToken, string refreshToken, string identityToken)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            IdentityToken = identityToken;
        }

        public TokenResponseModel(int code, string message)
            : base(code, message)
        {
        }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public string IdentityToken { get; set; }

        /// <summary>
        /// Expiry of the access token (UTC).
        /// </summary>
        public DateTime ValidTo { get; set; }
    }
}
