/*
 * Accepts event notifications posted to api/poib/events behind PoibAuthFilter and passes each
 * complete one to AuthenticationWorker, answering 202 only after the worker's HandleEventAsync has
 * finished. A null body, ProfileId or Type gets 204 and never reaches the worker.
 */
using Asp.Versioning;
using Allabex.Poib.Connector.Authentication;
using Allabex.Poib.Connector.Dto;
using Microsoft.AspNetCore.Mvc;

using System.Threading;

namespace Allabex.Poib.Connector.Controllers;

[Route("api/poib")]
[ApiVersion("1.0")]
[TypeFilter(typeof(PoibAuthFilter))]
public class PoibController(AuthenticationWorker worker, ILogger<PoibController> logger) : ControllerBase
{
    private AuthenticationWorker m_worker = worker;
    private ILogger<PoibController> m_logger = logger;

    /// <summary>
    /// Shared by every controller instance; Interlocked.Increment keeps numbers unique under
    /// concurrent requests, starting at 1, and only complete events take a number.
    /// </summary>
    private static long s_id = 0;

    [HttpPost("events")]
    public async Task<IActionResult> Post([FromBody] Dto.EventDto eventDto, CancellationToken cancellationToken)
    {
        if (eventDto?.ProfileId is null || eventDto.Type is null)
        {
            return new StatusCodeResult(204); // нет содержимого
        }

        var id = Interlocked.Increment(ref s_id);
        m_logger.LogInformation("*ПОИБ*: Уведомление о событии #{Id} '{Type}' для профиля `{Profile}`.", id, eventDto.Type, eventDto.ProfileId);

        await m_worker.HandleEventAsync(id, eventDto.ProfileId, eventDto.Type, cancellationToken);

        return new StatusCodeResult(202);
    }
}
