namespace Allabex.WebNext.Core.Services
{
    /// <summary>
    /// Where to send the user to sign in at ESIA, and the state the answer comes back with.
    /// </summary>
    public class EsiaAuthInfo
    {
        public string AuthentificationUrl { get; set; }

        public string State { get; set; }
    }
}
