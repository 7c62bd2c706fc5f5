/*
 * A signing controller that only closes the generic SignController base over its own type and sets
 * a Name. Every dependency goes to the base unchanged, so all of its actions are inherited.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Allabex.WebNext.Core.Controllers.Sign;
using Allabex.WebNext.Crypto.Controllers.Dto;
using Allabex.WebNext.Crypto.WebSigner;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace Allabex.WebNext.Core.Controllers
{
    public class SignUfebsController : SignController<SignUfebsController>
    {
        /// <summary>
        /// The parameter list and forwarding order are the same as in the other signing
        /// controllers, so they all register with the same set of services.
        /// </summary>
        public SignUfebsController(SignAdapter signAdapter
            , SettingsAdapter settingsAdapter
            , ILoggerFactory loggerFactory
            , IUserSessionAccessor userSessionAccessor
            , CryptoProDssService dssCryptoService
            , ISignDataProvider signDataProvider
            , ProxyProvider proxyProvider
            ):base(signAdapter
                    , settingsAdapter
                    , loggerFactory
                    , userSessionAccessor
                    , dssCryptoService
                    ,signDataProvider
                    , proxyProvider)
        {
            // Name matches the class name, following the pattern of the sibling signing
            // controllers.
            Name = "SignUfebsController";
        }
    }
}
