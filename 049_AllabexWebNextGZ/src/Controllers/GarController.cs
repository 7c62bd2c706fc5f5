/*
 * Returns address hints and single address items from GarService as HTTP 200 responses, passing
 * each query argument and the cancellation token straight through without checks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.GZ.Attributes;
using Allabex.WebNext.GZ.Service.GarService;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Controllers
{
    public class GarController : BaseController<GarController>
    {
        private readonly GarService m_garService;

        public GarController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, GarService garService) : base(loggerFactory, userSessionAccessor)
        {
            m_garService = garService;
        }

        /// <summary>
        /// Whatever object the service returns, null included, is wrapped in Ok unchanged; this
        /// hint action carries ThrottleRequest, while the two lookups below do not.
        /// </summary>
        [HttpGet]
        [ThrottleRequest(2000)]
        public async Task<IActionResult> GetAddressHint(String searchString, Int32 addressType, CancellationToken cancellationToken)
        {
            Object data = await m_garService.GetAddressHintAsync(searchString, addressType, cancellationToken);
            return Ok(data);
        }

        /// <summary>
        /// The lookup by objectId and the lookup by guid differ only in which service method they
        /// call.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetAddressItemById(String objectId, Int32 addressType, CancellationToken cancellationToken)
        {
            Object data = await m_garService.GetAddressItemByIdAsync(objectId, addressType, cancellationToken);
            return Ok(data);
        }

        [HttpGet]
        public async Task<IActionResult> GetAddressItemByGuid(String guid, Int32 addressType, CancellationToken cancellationToken)
        {
            Object data = await m_garService.GetAddressItemByGuidAsync(guid, addressType, cancellationToken);
            return Ok(data);
        }
    }
}
