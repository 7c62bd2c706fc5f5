using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Notifications;
using Allabex.IdentityModel.Extensions;
using Newtonsoft.Json.Linq;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The password of a user signed in at the identity service: whether it has to be changed, read from the claims
    /// the service's userinfo endpoint gives for the user's access token (idm_pwd_change_days, idm_uri, as the web
    /// core reads them from the sign-in), with the rules of a new password (<see cref="PswLength"/>,
    /// <see cref="PswCheckStrength"/>).
    /// </summary>
    public class UserPasswordModel
    {
        private readonly HttpClient m_httpClient;
        private readonly string m_userInfoEndpoint;

        public UserPasswordModel(HttpClient httpClient, string userInfoEndpoint)
        {
            m_httpClient = httpClient;
            m_userInfoEndpoint = userInfoEndpoint;
        }

        /// <summary>The least length of a new password.</summary>
        public int PswLength { get; set; }

        /// <summary>Whether the strength of a new password is checked.</summary>
        public bool PswCheckStrength { get; set; }

        /// <summary>
        /// The rules of a new password and the message to show: the notice of the days left to change the password
        /// and where, or null when the service sets no period. An answer other than 2xx throws.
        /// </summary>
        public async Task<(int pswLength, bool pswCheckStrength, string pswMessage)> CheckNeedToPasswordChangeAsync(string accessToken, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, m_userInfoEndpoint);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            using var response = await m_httpClient.SendAsync(request, cancellationToken);
            response.EnsureSuccessStatusCode();
            var claims = JObject.Parse(await response.Content.ReadAsStringAsync())
                .Properties().Select(p => new Claim(p.Name, p.Value.ToString())).ToList<Claim>();
            var days = claims.GetIdmPwdChangeDays();
            return (PswLength, PswCheckStrength, days.HasValue ? new ChangePasswordNotification(claims.GetIdmUri(), days).Message : null);
        }
    }
}
