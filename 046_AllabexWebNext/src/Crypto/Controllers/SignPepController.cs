/*
 * Concrete PEP signing controller built on a generic base closed over its own type. It receives
 * the sign adapter, DSS service and PEP sign service from injection, forwards them unchanged to
 * the base, and only sets its Name.
 */
using Allabex.Core.Pep;
using Allabex.Core.Serialization.Json;
using Allabex.Core.AuthN;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.Signature;
using Allabex.Core.DomainObjects.Models.Sign.Pep;
using Allabex.Core.Serialization;
using Allabex.Core.SignRelated;

using Allabex.Core.WebNext.Controllers;
using Microsoft.Extensions.Logging;
using Allabex.Security.Signing;
using Allabex.Security.Signing.Pep;
using Allabex.Security.Signing.Signing.Integration;
using Newtonsoft.Json;
using SignRequest = Allabex.Security.SignChecker.DataStructures.SignRequest;
using UploadFileRequest = Allabex.WCF.UploadService.Client.DataContracts.UploadFileRequest;
using WebAppRequest = Allabex.Security.SignChecker.DataStructures.WebAppRequest;


namespace Allabex.WebNext.Crypto.Controllers
{
    /// <summary>
    /// SignPepController&lt;SignPepController&gt; passes this derived type into its own generic
    /// base.
    /// </summary>
    public class SignPepController : SignPepController<SignPepController>
    {
        /// <summary>
        /// The dependency list is shorter than the plain signing controller's; each argument is
        /// forwarded in the order declared.
        /// </summary>
        public SignPepController(BaseControllerDeps deps, SignAdapter signAdapter, CryptoProDssService dssCryptoService, PepSignService pepSignService) : base(deps, signAdapter, dssCryptoService, pepSignService)
        {
            // Set after base construction, so it overrides any Name assigned by the base.
            Name = "SignPepController";
        }
    }
}
