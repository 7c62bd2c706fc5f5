/*
 * Captures the outcome of a login attempt and, when that outcome allows a session, builds the
 * ClaimsPrincipal for it. The constructor copies the connection result, password-change info and
 * accounts, then takes one of two paths. Without a usable token response it adds role claims from
 * the user session's type flags. With one it stores the access, identity and refresh tokens in
 * AuthenticationProperties and merges the access token's claims. Both paths end in
 * SetClaimsPrincipal, which wraps the claims in a cookie identity and attaches the client id.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using Allabex.Core.DomainModels;
using Allabex.DbClient;
using Allabex.Services.Common.Models;
using Allabex.WebNext.Core.Extensions;
using Microsoft.AspNetCore.Authentication;

namespace Allabex.WebNext.Core.Models.Login
{
    /// <summary>
    ///     Информация о начале сеанса.
    /// </summary>
    public class StartSessionInfo
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public StartSessionInfo(
            ConnectionResult connectionResult,
            PreLoginInfo preLoginInfo,
            ChangePswInfo changePswInfo = null,
            TokenResponseModel tokenResponseModel = null,
            Allabex.Core.DomainObjects.Account[] accounts = null,
            UserSession userSession = null
        )
        {
            ConnectionResult = connectionResult;
            ChangePswInfo = changePswInfo;
            Accounts = accounts;

            var isSysAdmin = WebApplicationContext.Current.SysAdminOnly;

            // No principal is built for InvalidCredentials, UserBlocked or AccessDenied, nor for
            // ChangePasswordRequired unless SysAdminOnly is set. Example: ChangePasswordRequired
            // with SysAdminOnly true still gets a principal. In the rejected cases ClaimsPrincipal
            // and AuthenticationProperties stay null.
            if (connectionResult is not (ConnectionResult.InvalidCredentials or ConnectionResult.UserBlocked or ConnectionResult.AccessDenied)
                && !(connectionResult == ConnectionResult.ChangePasswordRequired && !isSysAdmin))
            {
                // Every built principal starts with a Name claim from the pre-login user name,
                // ahead of any role or token claims.
                var claims =
                    new List<Claim>
                    {
                        new Claim(ClaimTypes.Name,
                            preLoginInfo.UserName)
                    };

                //Авторизация без OpenId
                if (tokenResponseModel is null || tokenResponseModel.IsError)
                {
                    //Перебираем возможные флаги и для каждого добавляем клайм
                    if (userSession?.ConnectionSettings is not null)
                    {
                        var userTypes = userSession.ConnectionSettings.UserType;
                        // Adds one Role claim per UserTypes member whose bits are all set,
                        // skipping None. Example: flags with two bits set produce two role claims,
                        // plus any combined member covering both.
                        var claimsRoles = Enum.GetValues(typeof(UserTypes))
                            .Cast<UserTypes>()
                            .Where(type => type != UserTypes.None && userTypes.HasFlag(type))
                            .Select(type => new Claim(@ClaimTypes.Role, $"{type.ToString()}"));

                        claims.AddRange(claimsRoles);
                    }

                    // On this path AuthenticationProperties is never assigned and stays null.
                    SetClaimsPrincipal(claims, preLoginInfo.ClientId);
                    return;
                }

                // Tokens with blank values are left out, so the stored set may hold fewer than
                // three.
                var authenticationTokens = new List<AuthenticationToken>();

                if (!string.IsNullOrWhiteSpace(tokenResponseModel.AccessToken))
                {
                    authenticationTokens.Add(new AuthenticationToken
                    {
                        Name = "access_token",
                        Value = tokenResponseModel.AccessToken
                    });
                }

                if (!string.IsNullOrWhiteSpace(tokenResponseModel.IdentityToken))
                {
                    authenticationTokens.Add(new AuthenticationToken
                    {
                        Name = "id_token",
                        Value = tokenResponseModel.IdentityToken
                    });
                }

                if (!string.IsNullOrWhiteSpace(tokenResponseModel.RefreshToken))
                {
                    authenticationTokens.Add(new AuthenticationToken
                    {
                        Name = "refresh_token",
                        Value = tokenResponseModel.RefreshToken
                    });
                }

                AuthenticationProperties = new AuthenticationProperties();
                // StoreTokens saves the tokens into the properties so they can be kept with the
                // sign-in.
                AuthenticationProperties.StoreTokens(authenticationTokens);

                // ReadJwtToken only parses the token and does not validate its signature; a blank
                // or malformed access token makes it throw.
                var jwt = new JwtSecurityTokenHandler().ReadJwtToken(tokenResponseModel.AccessToken);
                claims.AddRange(jwt.Claims);
                var isFullNameContainsInToken = claims
                                                    .FirstOrDefault(c => c.Type ==
                                                        ClaimTypes.Name) != null;
                if (!isFullNameContainsInToken)
                    claims.Add(new Claim(ClaimTypes.Name,
                        preLoginInfo.UserName));

                SetClaimsPrincipal(claims, preLoginInfo.ClientId);
            }
        }

        /// <summary>
        /// Результат подключения.
        /// </summary>
        public ConnectionResult ConnectionResult { get; }

        /// <summary>
        /// Информация для смены пароля.
        /// </summary>
        public ChangePswInfo ChangePswInfo { get; }

        /// <summary>
        /// Список учеток (если аутентификация прошла).
        /// </summary>
        public Allabex.Core.DomainObjects.Account[] Accounts { get; }

        /// <summary>
        /// Информация о пользователе.
        /// </summary>
        public ClaimsPrincipal ClaimsPrincipal { get; private set; }

        public AuthenticationProperties AuthenticationProperties { get; }

        private void SetClaimsPrincipal(IEnumerable<Claim> claims, string clientId)
        {
            // Name and role claim types are the standard ClaimTypes URIs, so Identity.Name returns
            // the first Name claim, which is the pre-login user name, and IsInRole reads the Role
            // claims.
            ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(claims, "ApplicationCookie", "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", "http://schemas.microsoft.com/ws/2008/06/identity/claims/role"));

            // The client id is attached through the SetClientId extension after the principal
            // exists, since it works on the principal instance.
            ClaimsPrincipal.SetClientId(clientId);
        }
    }
}
