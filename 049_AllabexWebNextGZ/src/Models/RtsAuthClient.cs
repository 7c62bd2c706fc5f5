/*
 * Runs an OAuth 2.0 authorization-code flow against a configured service. GetAuthUrl builds the
 * browser redirect URL, AuthorizeAsync exchanges the returned code for tokens and stores them
 * through the adapter, and DeleteAsync removes the stored state. All three read StateInfo, which
 * the constructor leaves unset, so it must be assigned before any of them is called. Both steps
 * append the state's Rid to the redirect URI in the same way, because the token request must
 * repeat the redirect URI used at authorization.
 */
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Allabex.Core.Configuration;
using Allabex.Core.WebNext.Models.Core;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace Allabex.WebNext.GZ.Models
{
    /// <summary>
    /// Авторизация OAuth 2.0
    /// </summary>
    public class RtsAuthClient
    {
        private readonly UserSession m_user;
        private readonly RtsAuthSettings m_settings;
        private readonly ProxyConfig m_proxyConfig;

        /// <summary>
        /// Can only be set from inside this assembly. Its Rid ties the redirect and the stored
        /// tokens to one flow, and its State is sent as the OAuth state parameter.
        /// </summary>
        public RtsAuthState StateInfo { get; internal set; }

        /// <summary>
        /// Throws when the settings are null or when Url, ClientId or ClientSecret is null or
        /// empty; Scope is optional. The proxy options value is read once, here.
        /// </summary>
        internal RtsAuthClient(RtsAuthSettings settings, UserSession user, IOptions<ProxyConfig> proxyOptions)
        {
            if (settings == null) throw new Exception("Авторизация OAuth 2.0 не настроена");
            if (string.IsNullOrEmpty(settings.Url)) throw new Exception("Не настроен адрес сервиса авторизации");
            if (string.IsNullOrEmpty(settings.ClientId)) throw new Exception("Не настроен уникальный идентификатор");
            if (string.IsNullOrEmpty(settings.ClientSecret)) throw new Exception("Не указан секретный ключ");

            m_user = user;
            m_settings = settings;
            m_proxyConfig = proxyOptions.Value;
        }

        public string GetAuthUrl(string redirectUri)
        {
            // The rid is joined with & when the URI already has a query string, otherwise with ?.
            // For example, /cb?x=1 becomes /cb?x=1&rid= followed by the Rid.
            var redirectSeparator = redirectUri.Contains("?") ? "&" : "?";
            redirectUri = $"{redirectUri}{redirectSeparator}rid={StateInfo.Rid}";

            string register = string.Empty;
            // The scope parameter is added, escaped, only when a scope is configured; otherwise
            // nothing is appended.
            if (!string.IsNullOrEmpty(m_settings.Scope))
                register = register + "&scope=" + Uri.EscapeDataString(m_settings.Scope);

            // Trailing slashes are trimmed from Url so the path is not doubled. Every query value
            // is escaped, so the redirect URI's own rid parameter survives as part of a single
            // redirect_uri value.
            var url = string.Format(@"{0}/auth/oauth2/authorize/customer?response_type=code&client_id={1}&state={2}&redirect_uri={3}&loginMode=mixed{4}",
                m_settings.Url.TrimEnd('/'),
                Uri.EscapeDataString(m_settings.ClientId.Trim()),
                Uri.EscapeDataString(StateInfo.State.ToString()),
                Uri.EscapeDataString(redirectUri), register);

            return url;
        }

        [Obsolete("Obsolete")]
        public async Task AuthorizeAsync(string code, string redirectUri, RtsAuthAdapter rtsAuthAdapter, CancellationToken cancellationToken)
        {
            // This rebuilds the same rid suffix as GetAuthUrl, so the redirect_uri sent here
            // matches the one sent at authorization.
            string sep = redirectUri.Contains("?") ? "&" : "?";
            redirectUri = $"{redirectUri}{sep}rid={StateInfo.Rid}";

            // Form fields for the authorization_code grant. ClientId and ClientSecret are trimmed
            // to guard against stray whitespace in the settings.
            NameValueCollection values = new NameValueCollection()
            {
                { "code", code },
                { "client_id", m_settings.ClientId.Trim() },
                { "client_secret", m_settings.ClientSecret.Trim() },
                { "grant_type", "authorization_code" },
                { "redirect_uri", redirectUri }
            };

            var tokenUrl = m_settings.Url.TrimEnd('/') + "/api/v2/oauth2/token/customer";

            Dictionary<string, object> responseData;

            using (var client = new WebClient())
            {
                // With UseProxy set, the client uses either an explicit proxy server or the system
                // proxy, authenticated with the configured login or with default network
                // credentials. Without it, the client gets a WebProxy with no address and default
                // credentials.
                if (m_proxyConfig.UseProxy)
                {
                    var proxy = !m_proxyConfig.UseDefaultProxy
                        ? new WebProxy(m_proxyConfig.ProxyServer)
                        : WebRequest.GetSystemWebProxy();

                    proxy.Credentials = string.IsNullOrWhiteSpace(m_proxyConfig.ProxyLogin)
                        ? CredentialCache.DefaultNetworkCredentials
                        : new NetworkCredential(m_proxyConfig.ProxyLogin, m_proxyConfig.ProxyPassword);

                    client.Proxy = proxy;
                }
                else
                {
                    client.Proxy = new WebProxy
                    {
                        Credentials = CredentialCache.DefaultNetworkCredentials
                    };
                }

                // UploadValues posts the fields as a URL-encoded form and throws a WebException on
                // an HTTP error status. The response body is decoded with Encoding.Default before
                // it is parsed as a JSON object.
                byte[] response = client.UploadValues(tokenUrl, values);
                string resString = Encoding.Default.GetString(response);
                responseData = JsonConvert.DeserializeObject<Dictionary<string, object>>(resString);
            }

            // The access_token, refresh_token and expires_in keys are required; a missing one
            // throws KeyNotFoundException. The .expires and .refreshTokenExpires keys are optional
            // and stay null when absent.
            string accessToken = responseData["access_token"].ToString();
            string refreshToken = responseData["refresh_token"].ToString();
            int expiresIn = Convert.ToInt32(responseData["expires_in"]);

            DateTime? expiresAt = null;
            if (responseData.ContainsKey(".expires"))
            {
                expiresAt = Convert.ToDateTime(responseData[".expires"]);
            }

            DateTime? refreshTokenExpiresAt = null;
            if (responseData.ContainsKey(".refreshTokenExpires"))
            {
                refreshTokenExpiresAt = Convert.ToDateTime(responseData[".refreshTokenExpires"]);
            }

            // The tokens are stored against the state's Rid, which links them to the flow that
            // GetAuthUrl started.
            await rtsAuthAdapter.SetTokenAsync(StateInfo.Rid, accessToken, refreshToken,
                expiresIn, expiresAt, refreshTokenExpiresAt, cancellationToken);
        }

        public async Task DeleteAsync(RtsAuthAdapter rtsAuthAdapter, CancellationToken cancellationToken)
        {
            // Removes the stored state for this client's Rid, so that Rid can no longer be used to
            // look up the state.
            await rtsAuthAdapter.DeleteStateAsync(StateInfo.Rid, cancellationToken);
        }
    }
}
