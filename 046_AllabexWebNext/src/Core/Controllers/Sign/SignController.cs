/*
 * A concrete signing controller that adds nothing to the generic SignController base except its
 * own type argument and a Name, so every action it serves comes from that base.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Allabex.Utilities;
using Allabex.WebNext.Core.Models;
using Allabex.WebNext.Crypto.WebSigner;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using System.Net.Security;

namespace Allabex.WebNext.Core.Controllers.Sign
{
    public class SignController : SignController<SignController>
    {

        /// <summary>
        /// All seven dependencies are forwarded to the base constructor unchanged and in the same
        /// order.
        /// </summary>
        public SignController(SignAdapter signAdapter
            , SettingsAdapter settingsAdapter
            , ILoggerFactory loggerFactory
            , IUserSessionAccessor userSessionAccessor
            , CryptoProDssService dssCryptoService
            , ISignDataProvider signDataProvider
            , ProxyProvider proxyProvider) : base(signAdapter, settingsAdapter, loggerFactory, userSessionAccessor, dssCryptoService, signDataProvider, proxyProvider)
        {
            // Name is assigned in the body, so it is set only after the base constructor has
            // finished.
            Name = "SignController";
        }
    }
}
