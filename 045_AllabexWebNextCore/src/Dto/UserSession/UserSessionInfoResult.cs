/*
 * Holds a user's session state for JSON output: login identity, scheme and authentication method,
 * whether each service is used, authentication and authorization flags, and the user's accounts;
 * every member is a public field with a camel-case JSON name.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.IdentityModel.Configuration;

using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.UserSession
{
	public class UserSessionInfoResult
	{
		[JsonProperty("login")]
		public string Login;

		[JsonProperty("loginHint")]
		public string LoginHint;

		[JsonProperty("scheme")]
		public string Scheme;

		[JsonProperty("authenticationMethod")]
		public AuthenticationMethod AuthenticationMethod;

		[JsonProperty("useAuthenticationService")]
		public bool UseAuthenticationService;

		[JsonProperty("useAuthorizationService")]
		public bool UseAuthorizationService;

		[JsonProperty("isAuthenticated")]
		public bool IsAuthenticated;

		[JsonProperty("isAuthorized")]
		public bool IsAuthorized;

		[JsonProperty("suggestSwitchAccount")]
		public bool SuggestSwitchAccount;

		[JsonProperty("sidHash")]
		public string SidHash;

		[JsonProperty("logout")]
		public bool Logout;

		[JsonProperty("connectionResult")]
		public ConnectionResult ConnectionResult;

		/// <summary>
		/// Accounts starts as an empty array, so the JSON holds [] rather than null unless a caller
		/// assigns null.
		/// </summary>
		[JsonProperty("accounts")]
		public Allabex.Core.DomainObjects.Account[] Accounts = [];
	}
}
