/*
 * Exposes the Gar upstream under api/gar: each action forwards its query or route values to
 * GarService and returns the upstream JSON unchanged with 200. The authorization filter answers
 * 403 before any action when GarService is not registered, and only the hints search is throttled.
 */
using Allabex.GarKs.Connector.Attributes;
using Allabex.GarKs.Connector.Service.Gar;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.GarKs.Connector.Controllers
{
    [ServiceFilter(typeof(GarServiceAuthorizationFilter))]
    [Route("api/gar")]
    public class GarController : ControllerBase
    {
        private readonly GarService m_garService;

        public GarController(GarService garService)
        {
            m_garService = garService;
        }

        [HttpGet("hints")]
        [ThrottleRequest(2000)]
        public async Task<IActionResult> GetAddressHints([FromQuery] string searchString, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            // An upstream non-success status surfaces as an HttpRequestException from the client,
            // not as an Ok result.
            var data = await m_garService.GetAddressHintsAsync(searchString, addressType, cancellationToken);

            return Ok(data);
        }

        [HttpGet("items/id/{objectId}")]
        public async Task<IActionResult> GetAddressItemById([FromRoute] string objectId, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            var data = await m_garService.GetAddressItemByIdAsync(objectId, addressType, cancellationToken);

            return Ok(data);
        }

        [HttpGet("items/guid/{guid}")]
        public async Task<IActionResult> GetAddressItemByGuid([FromRoute] string guid, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            var data = await m_garService.GetAddressItemByGuidAsync(guid, addressType, cancellationToken);

            return Ok(data);
        }
    }
}
