/*
 * Forwards address queries to GarKsService and reshapes its responses for the client. Hints and
 * single-item lookups unwrap a response carrying data, success, message and version into an
 * anonymous object with those fields. GetAddressItems and GetLevels return the service result as
 * it is. Single-item lookups always wrap data in a JArray, so the client gets an array even when
 * nothing is found.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Exceptions;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.GZ.Attributes;
using Allabex.WebNext.GZ.Service.GarKsService;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Controllers
{
    public class GarKsController : BaseController<GarController>
    {
        private readonly GarKsService m_ksGarService;

        public GarKsController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, GarKsService ksGarService) : base(loggerFactory, userSessionAccessor)
        {
            m_ksGarService = ksGarService;
        }

        /// <summary>
        /// Returns data under the same name, and a success = false response is passed through to
        /// the client instead of being raised.
        /// </summary>
        [HttpGet]
        [ThrottleRequest(2000)]
        public async Task<IActionResult> GetAddressHint(string searchString, int addressType, CancellationToken cancellationToken)
        {
            var response = await m_ksGarService.GetAddressHintAsync(searchString, addressType, cancellationToken);
            return Ok(new
            {
                data = response.data,
                response.success,
                response.message,
                response.version
            });
        }

        [HttpGet]
        [ThrottleRequest(2000)]
        public async Task<IActionResult> GetAddressItems(int addressLevel, int addressType, string namePart, string path, CancellationToken cancellationToken)
        {
            var data = await m_ksGarService.GetAddressItemsAsync(addressLevel, addressType, namePart, path, cancellationToken);
            return Ok(data);
        }

        /// <summary>
        /// Unlike the id lookup, a response with success = false raises a SoftException carrying
        /// the service message instead of returning the flags.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetAddressItemByGuid(string guid, int addressType, CancellationToken cancellationToken)
        {
            var response = await m_ksGarService.GetAddressItemByGuidAsync(guid, addressType, cancellationToken);
            // A null data becomes an empty array; otherwise the JArray is built from data.
            var addresses = response.data == null ? new JArray() : new JArray(response.data);
            if (!response.success)
            {
                throw new SoftException(response.message);
            }
            return Ok(new
            {
                addresses,
                response.success,
                response.message,
                response.version
            });
        }

        /// <summary>
        /// Returns success and message as they are, even when the lookup has failed.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetAddressItemById(string objectId, int addressType, CancellationToken cancellationToken)
        {
            var response = await m_ksGarService.GetAddressItemByIdAsync(objectId, addressType, cancellationToken);
            var addresses = response.data == null ? new JArray() : new JArray(response.data);
            return Ok(new
            {
                addresses,
                response.success,
                response.message,
                response.version
            });
        }

        [HttpGet]
        public async Task<IActionResult> GetLevels(int objectId, int addressType, CancellationToken cancellationToken)
        {
            var data = await m_ksGarService.GetLevelsAsync(objectId, addressType, cancellationToken);
            return Ok(data);
        }
    }
}
