/*
 * Base for generators that issue tokens for database users and exchange tokens by delegation, plus
 * the UserClaims model that reads such tokens back. Subclasses supply token issuing, and the base
 * class maps between connection details and claims. CreateClaims writes profile, server, data
 * source type and database as claims; GetUserClaims or the UserClaims constructors read them back.
 * Reading requires a user name claim and an integer data source type, and throws
 * NotSupportedException otherwise.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using System.IdentityModel.Tokens.Jwt;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IdentityModel;
using Microsoft.IdentityModel.Tokens;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Allabex.Services.Common.Models;
using IdentityModel.Client;
using Microsoft.AspNetCore.Authentication;
using Newtonsoft.Json;

namespace Allabex.IdentityModel.Jwt {
    public abstract class DbmsJwtGenerator : IDbmsJwtGenerator, IDelegationTokenGenerator {
        public abstract Task<TokenResponseModel> GetTokenAsync(string userName, string password, string profile = null, int? dataSourceType = null, string server = null, string database = null, string scope = null, CancellationToken cancellationToken = default);
        public abstract Task<TokenResponseModel> GetDelegationTokenAsync(string subjectToken, string scope, CancellationToken cancellationToken);
        /// <summary>
        /// Claims are read only when options include Basic; otherwise an empty UserClaims is
        /// returned. Values are taken as stored, without the JSON-array reduction that UserClaims
        /// applies.
        /// </summary>
        public virtual UserClaims GetUserClaims(ClaimsPrincipal claims, UserClaimsOptions options = UserClaimsOptions.All) {
            UserClaims userClaims = new UserClaims();
            if (options.HasFlag(UserClaimsOptions.Basic)) {
                // A missing or empty claim means no data source type, but a non-integer value
                // fails the whole read.
                string dataSourceTypeStr = claims.FindFirstValue("datasourcetype");
                if (string.IsNullOrEmpty(dataSourceTypeStr)) {
                    userClaims.DataSourceType = null;
                } else {
                    if (int.TryParse(dataSourceTypeStr, out int i)) {
                        userClaims.DataSourceType = i;
                    } else {
                        throw new NotSupportedException($"Not supported data source type {dataSourceTypeStr}");
                    }
                }
                userClaims.Server = claims.FindFirstValue("server");
                userClaims.Database = claims.FindFirstValue("database");
                userClaims.UserName = claims.FindFirstValue("preferred_username");
                if (string.IsNullOrEmpty(userClaims.UserName)) {
                    throw new NotSupportedException("Unknown user.");
                }
                userClaims.Profile = claims.FindFirstValue("profile_name");
            }
            return userClaims;
        }
        /// <summary>
        /// profile_name is always emitted, empty when profile is null, and datasourcetype is
        /// emitted only together with a non-empty server. For example, profile null, type 3, server
        /// empty and database "db" give profile_name "" and database "db", and the type is dropped.
        /// </summary>
        protected virtual Claim[] CreateClaims(string profile, int? dataSourceType, string server, string database, string userName, string password) {
            List<Claim> claims = new List<Claim> { new Claim("profile_name", profile ?? string.Empty) };
            if (!string.IsNullOrEmpty(server)) {
                claims.Add(new Claim("server", server));
                if (dataSourceType != null) {
                    claims.Add(new Claim("datasourcetype", dataSourceType.ToString() ?? string.Empty));
                }
            }
            if (!string.IsNullOrEmpty(database)) {
                claims.Add(new Claim("database", database));
            }
            return claims.ToArray();
        }
    }

    /// <summary>
    /// Connection details read from token claims; the claim-reading constructors leave Password
    /// unset.
    /// </summary>
    public class UserClaims {

        public string UserName { get; set; }

        public string Password { get; set; }

        public int? DataSourceType { get; set; }

        public string Server { get; set; }

        public string Database { get; set; }

        public string Profile { get; set; }

        public UserClaims() { }

        /// <summary>
        /// Each dictionary value becomes a claim through ToString and then goes through the same
        /// parsing as ordinary claims.
        /// </summary>
        public UserClaims(IDictionary<string, object> claimsDictionary) {
            if (claimsDictionary == null) {
                throw new ArgumentNullException(nameof(claimsDictionary));
            }
            IEnumerable<Claim> claims = claimsDictionary.Select(kv => {
                return new Claim(kv.Key, kv.Value.ToString() ?? string.Empty);
            });
            InitUserClaims(claims);
        }
        public UserClaims(IEnumerable<Claim> claims)
        {
            if (claims == null)
            {
                throw new ArgumentNullException(nameof(claims));
            }
            InitUserClaims(claims);
        }
        private void InitUserClaims(IEnumerable<Claim> claims)
        {
            // Claim types are lowered before matching, so "Server" and "server" hit the same case.
            // When a type repeats, the last claim wins.
            foreach (var claim in claims)
            {
                var type = claim.Type.ToLower();
                switch (type)
                {
                    case "datasourcetype":
                        // Empty means no type. Otherwise the value, after GetValue, must parse as
                        // an integer, so the array ["5"] gives 5.
                        if (string.IsNullOrEmpty(claim.Value))
                        {
                            DataSourceType = null;
                        }
                        else if (int.TryParse(GetValue(claim.Value), out int i))
                        {
                            DataSourceType = i;
                        }
                        else
                        {
                            throw new NotSupportedException($"Not supported data source type {claim.Value}");
                        }
                        break;
                    case "server":
                        Server = GetValue(claim.Value);
                        break;
                    case "database":
                        Database = GetValue(claim.Value);
                        break;
                    case "preferred_username":
                        UserName = GetValue(claim.Value);
                        break;
                    case "profile_name":
                        Profile = GetValue(claim.Value);
                        break;
                }
            }
            // Checked only after all claims are read, so the user name claim may appear in any
            // position.
            if (string.IsNullOrEmpty(UserName))
            {
                throw new NotSupportedException("Unknown user.");
            }
        }
        /// <summary>
        /// Normalises a claim value: it trims it and maps null or blank to an empty string. Only
        /// text wrapped in square brackets is treated as JSON. An empty array "[]" and invalid JSON
        /// such as "[a]" are returned trimmed but otherwise unchanged.
        /// </summary>
        private string GetValue(string value)
        {
            value = value?.Trim();
            if (value == null || string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            if (!(value.StartsWith("[") && value.EndsWith("]")))
            {
                return value;
            }
            try
            {
                List<string> values = JsonConvert.DeserializeObject<List<string>>(value);
                // Arrays with at least one entry are reduced, to the first distinct entry;
                // e.g. ["a","b"] gives "a", and ["a"] gives "a".
                if (values != null && values.Count > 0)
                {
                    value = values.Distinct().FirstOrDefault();
                }
            }
            catch (Exception)
            {
                return value;
            }
            return value;
        }
    }
}
