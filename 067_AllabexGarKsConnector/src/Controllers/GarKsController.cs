/*
 * Exposes the GarKs upstream under api/garks, forwarding each request to GarKsService and
 * re-emitting the upstream envelope as an object with lowercase data, success, message and version
 * fields. Hint and item searches are throttled by 2 s; lookups and levels are not. The
 * authorization filter answers 403 before any action when GarKsService is not registered.
 */
using Allabex.GarKs.Connector.Attributes;
using Allabex.GarKs.Connector.Dto;
using Allabex.GarKs.Connector.Service.GarKs;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;

namespace Allabex.GarKs.Connector.Controllers
{
    [ServiceFilter(typeof(GarKsServiceAuthorizationFilter))]
    [Route("api/garks")]
    public class GarKsController : ControllerBase
    {
        private readonly GarKsService m_ksGarService;

        public GarKsController(GarKsService ksGarService)
        {
            m_ksGarService = ksGarService;
        }

        [HttpGet("hints")]
        [ThrottleRequest(2000)]
        public async Task<IActionResult> GetAddressHints([FromQuery] string searchString, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            var data = await m_ksGarService.GetAddressHintAsync(searchString, addressType, cancellationToken);

            // The envelope is copied field by field, so success=false from upstream still goes out
            // with status 200.
            return Ok(new
            {
                data = data.Data,
                success = data.Success,
                message = data.Message,
                version = data.Version,
            });
        }

        [HttpGet("items")]
        [ThrottleRequest(2000)]
        public async Task<IActionResult> GetAddressItems([FromQuery] int addressLevel, [FromQuery] int addressType, [FromQuery] string namePart, [FromQuery] string path, CancellationToken cancellationToken)
        {
            // namePart and path pass through as given; absent query values bind as null and are
            // sent that way in the JSON body.
            var data = await m_ksGarService.GetAddressItemsAsync(addressLevel, addressType, namePart, path, cancellationToken);

            return Ok(new
            {
                data = data.Data,
                success = data.Success,
                message = data.Message,
                version = data.Version,
            });
        }


        [HttpGet("items/guid/{guid}")]
        public async Task<IActionResult> GetAddressItemByGuid([FromRoute] string guid, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            var data = await m_ksGarService.GetAddressItemByGuidAsync(guid, addressType, cancellationToken);
            // Clients always get an array here: a null Data becomes [] and a non-null payload is
            // placed inside a new JArray, so a single item object arrives as a one-element array.
            var jArray = data.Data == null ? new JArray() : new JArray(data.Data);

            // Unlike the id lookup, an unsuccessful guid lookup is raised as an exception carrying
            // the upstream message instead of being returned in the envelope.
            if (!data.Success)
            {
                throw new Exception(data.Message);
            }

            return Ok(new
            {
                data = jArray,
                success = data.Success,
                message = data.Message,
                version = data.Version,
            });
        }

        [HttpGet("items/id/{objectId}")]
        public async Task<IActionResult> GetAddressItemById([FromRoute] string objectId, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            var data = await m_ksGarService.GetAddressItemByIdAsync(objectId, addressType, cancellationToken);
            var jArray = data.Data == null ? new JArray() : new JArray(data.Data);

            return Ok(new
            {
                data = jArray,
                success = data.Success,
                message = data.Message,
                version = data.Version,
            });
        }

        [HttpGet("levels")]
        public async Task<IActionResult> GetLevels([FromQuery] int objectId, [FromQuery] int addressType, CancellationToken cancellationToken)
        {
            // objectId is bound as an int here, while the item routes take it as a string.
            var data = await m_ksGarService.GetLevelsAsync(objectId, addressType, cancellationToken);
            return Ok(new 
            {
                data = data.Data,
                success = data.Success,
                message = data.Message,
                version = data.Version,
            });
        }
    }
}
