/*
 * Exposes the generic EOD controller as a concrete class by closing the base type over itself. It
 * declares no actions of its own and hands every constructor dependency to the base unchanged.
 */
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.EOD;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.EOD.Core.Models;
using Allabex.EOD.Web.Utils;
using Allabex.WebNext.EOD.Models;
using Allabex.Archiver.Engines.SharpZipLib;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.EOD.Controllers
{
    /// <summary>
    /// класс контроллера для ЭРД
    /// </summary>
    public class EODController : EODController<EODController>
    {
        /// <summary>
        /// The container supplies each dependency. Any parameter added to the base constructor must
        /// be added here and passed on in the same order.
        /// </summary>
        public EODController(
           BaseControllerDeps deps,
           FormatIdAdapter formatIdAdapter,
           PDFAdapter pdfAdapter,
           BusinessPeriodProvider businessPeriodProvider,
           FileLoaderModel loader,
           SharpZipLibArchiver archiver) : base(deps, formatIdAdapter, pdfAdapter, businessPeriodProvider, loader, archiver)
        {
        }
    }
}
