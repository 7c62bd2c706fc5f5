/*
 * Exposes anonymous sign-in endpoints that check the bound request body and hand the work to the
 * injected IAuthManager, passing the current HttpContext and the UserSession from the base
 * controller. Login/password sign-in and certificate sign-in take the same request type and differ
 * only in the AuthorizationType passed to SignInAsync. GetCertAccounts returns whatever account
 * list the manager builds for a certificate request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.Controllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.Configuration;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.Controllers.Login
{
   

    /// <summary>
    /// Set on the class, so every action here can be called without an authenticated user, which
    /// sign-in needs.
    /// </summary>
    [AllowAnonymous]
    public class AuthorizationManagerController : BaseController
    {
        private readonly IAuthManager m_authManager;

        public AuthorizationManagerController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, IAuthManager authManager) 
            : base(loggerFactory, userSessionAccessor)
        {
            m_authManager = authManager;
        }

        /// <summary>
        /// Authorize user.
        /// </summary>
        /// <param name="authorizeInfoRequestDto">Авторизация логин и пароль.</param>
        /// <param name="cancellationToken">CancellationToken.</param>
        /// <returns>Результат авторизации.</returns>
        public async Task<ActionResult<AuthResultDto>> Authorize([FromBody] AuthorizeInfoRequestDto authorizeInfoRequestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // ExternalUserLogin selects the login/password path, and the manager's result goes
            // back to the client as it is.
            var result = await m_authManager.SignInAsync(HttpContext, UserSession, authorizeInfoRequestDto, AuthorizationType.ExternalUserLogin, cancellationToken);

            return result;
        }

        public ActionResult<List<AccountDescription>> GetCertAccounts([FromBody] CertAccountsDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            return m_authManager.GetCertAccounts(requestDto);
        }

        /// <summary>
        /// Authorize user by Certificate.
        /// </summary>
        /// <param name="authorizeInfoRequestDto">Авторизация логин и пароль.</param>
        /// <param name="cancellationToken">CancellationToken.</param>
        /// <returns>Результат авторизации.</returns>
        public async Task<ActionResult<QueryResult>> AuthorizeByCertificate([FromBody] AuthorizeInfoRequestDto authorizeInfoRequestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Same call as Authorize but with WindowsAuthentication. Only the ConnectionResult of
            // the outcome is sent back, cast to its integer value inside a QueryResult, so the
            // client gets a status code rather than the full sign-in result.
            var res = await m_authManager.SignInAsync(HttpContext, UserSession, authorizeInfoRequestDto, AuthorizationType.WindowsAuthentication, cancellationToken);

            return new QueryResult((int)res.ConnectionResult); ;
        }
    }
}
