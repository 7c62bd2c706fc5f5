using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Dto;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Core.Services
{
    /// <summary>
    /// The sign-in at ESIA, the state identity provider (section "Esia": Url, ClientId, ClientSecret, Scope; an outside service,
    /// stubs/Esia stands in for it): the address of its sign-in page for the database the user signs in to, and, when the user
    /// comes back with a code, the account of the person it signed in (the code exchanged for a token at Url/token, the person
    /// read at Url/persons/{oid}). A state is given once and taken once.
    /// </summary>
    public class EsiaService
    {
        private sealed record Request(string Server, string DataBase, string RedirectUri);

        private readonly IConfiguration m_configuration;
        private readonly IHttpClientFactory m_httpClientFactory;
        private readonly ILogger<EsiaService> m_logger;
        private readonly ConcurrentDictionary<string, Request> m_requests = new ConcurrentDictionary<string, Request>();

        public EsiaService(IConfiguration configuration, IHttpClientFactory httpClientFactory, ILogger<EsiaService> logger)
        {
            m_configuration = configuration;
            m_httpClientFactory = httpClientFactory;
            m_logger = logger;
        }

        private string Url => m_configuration["Esia:Url"]?.TrimEnd('/');

        /// <summary>
        /// The ESIA sign-in page for the database (server, name) with the address ESIA answers at; null when no ESIA is set.
        /// </summary>
        public EsiaAuthInfo GetEsiaAuthInfo(string server, string dataBase, string redirectUri)
        {
            if (string.IsNullOrEmpty(Url))
            {
                m_logger.LogWarning("Адрес ЕСИА (Esia:Url) не задан");
                return null;
            }
            var state = Guid.NewGuid().ToString("N");
            m_requests[state] = new Request(server, dataBase, redirectUri);
            return new EsiaAuthInfo
            {
                State = state,
                AuthentificationUrl = QueryHelpers.AddQueryString(Url + "/authorize", new Dictionary<string, string>
                {
                    ["client_id"] = m_configuration["Esia:ClientId"],
                    ["redirect_uri"] = redirectUri,
                    ["state"] = state,
                    ["scope"] = m_configuration["Esia:Scope"] ?? "openid fullname"
                })
            };
        }

        /// <summary>
        /// The account of the person ESIA signed in (name: the person's login at ESIA; description: the person's name); null for a
        /// state not given here (or already taken) and for a code ESIA does not take.
        /// </summary>
        public async Task<AccountDescription> GetAccountDescription(string code, string state, string ipAddress)
        {
            if (string.IsNullOrEmpty(state) || !m_requests.TryRemove(state, out var request))
            {
                m_logger.LogWarning("ЕСИА: неизвестное состояние {State} ({Address})", state, ipAddress);
                return null;
            }
            using var client = m_httpClientFactory.CreateClient(nameof(EsiaService));
            using var tokenResponse = await client.PostAsync(Url + "/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code"] = code,
                ["redirect_uri"] = request.RedirectUri,
                ["client_id"] = m_configuration["Esia:ClientId"],
                ["client_secret"] = m_configuration["Esia:ClientSecret"]
            }));
            var token = JObject.Parse(await tokenResponse.Content.ReadAsStringAsync());
            if (!tokenResponse.IsSuccessStatusCode)
            {
                m_logger.LogWarning("ЕСИА отказала в маркере ({Address}): {Error}", ipAddress, (string)token["error_description"] ?? (string)token["error"]);
                return null;
            }
            var oid = (string)token["oid"];
            using var personRequest = new HttpRequestMessage(HttpMethod.Get, Url + "/persons/" + Uri.EscapeDataString(oid));
            personRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", (string)token["access_token"]);
            using var personResponse = await client.SendAsync(personRequest);
            personResponse.EnsureSuccessStatusCode();
            var person = JObject.Parse(await personResponse.Content.ReadAsStringAsync());
            m_logger.LogInformation("ЕСИА: вход {Login} в {Server}/{DataBase} ({Address})", (string)person["login"], request.Server, request.DataBase, ipAddress);
            return new AccountDescription { Name = (string)person["login"], Description = (string)person["name"] };
        }
    }
}
