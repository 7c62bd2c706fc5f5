/*
 * Concrete signing controller that closes a generic base over its own type. It takes the sign
 * adapter, settings proxy, DSS service, sign data provider, proxy provider and crypto options from
 * injection, forwards them all to the base, then sets its Name.
 */
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.Signature;
using Allabex.Core.SignRelated;

using Allabex.Core.WebNext.Controllers;
using Allabex.WebNext.Crypto.WebSigner;
using Allabex.Security.Common;

using Allabex.Security.SignChecker;
using Allabex.Security.Signing;
using Allabex.Security.Signing.Signing.Integration;
using Allabex.WebNext.Crypto;
using Microsoft.Extensions.Options;
using SignRequest = Allabex.Security.SignChecker.DataStructures.SignRequest;
using SignResult = Allabex.Core.DomainObjects.Models.SignResult;
using UploadService = Allabex.WCF.UploadService.Client.UploadService;
using Microsoft.AspNetCore.Authorization;
using Allabex.Core.WebNext.Legacy;
using Allabex.Services.Common.Proxy;

namespace Allabex.WebNext.Crypto.Controllers
{
    /// <summary>
    /// The base is generic over the derived type, so SignController&lt;SignController&gt; receives
    /// this concrete class as its type argument.
    /// </summary>
    public class SignController : SignController<SignController>
    {
        /// <summary>
        /// Arguments go to the base constructor in the same order as declared here, so adding or
        /// removing a dependency means changing both signatures.
        /// </summary>
        public SignController(BaseControllerDeps deps, SignAdapter signAdapter, IProxy<SettingsAdapter> settingsProxy, CryptoProDssService dssCryptoService, ISignDataProvider signDataProvider, ProxyProvider proxyProvider, IOptions<CryptoConfig> cryptoOptions) : base(deps, signAdapter, settingsProxy, dssCryptoService, signDataProvider, proxyProvider, cryptoOptions)
        {
            // Assigned after the base constructor has run, so this value replaces any Name the
            // base set.
            Name = "SignController";
        }
    }
}
