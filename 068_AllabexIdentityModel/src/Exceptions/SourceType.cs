namespace Allabex.IdentityModel.Exceptions
{
    /// <summary>
    /// Tells whether an error came from user credentials or from the identity provider.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// пользовательские учетные данные (логин, пароль)
        /// </summary>
        NetworkCredentials,
        /// <summary>
        /// исключение, возникшее при работе с Identity провайдером
        /// </summary>
        Oidc
    }
}
