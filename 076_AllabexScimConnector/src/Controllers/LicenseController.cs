/*
 * Exposes one GET endpoint that reports the complex identifier from the injected application
 * service as an ApplicationDto. It uses the same authentication, scope authorization and
 * cancellation handling as the other SCIM controllers. Any other exception is logged and turned
 * into a 400 problem response.
 */
using Allabex.Authorization;
using Allabex.Authorization.Basic;
using Allabex.Scim.Common.Configuration;
using Allabex.Scim.Common.Dto;
using Allabex.Scim.Connector.Authorization;
using Allabex.Scim.Connector.Filters;
using Allabex.Scim.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.Scim.Connector.Controllers;

/// <summary>
/// Контроллер для работы с лицензиями.
/// </summary>
[TypeFilter(typeof(BasicAuthFilter<ScimSettings>))]
[TypeFilter(typeof(OperationCancelledExceptionFilter))]
[ScopeAuthorize(ScimScopeAuthorizationPolicy.Key)]
[Route("api/scim/lic")]
public class LicenseController : ControllerBase
{
    private IApplService m_applService;
    private ILogger<LicenseController> m_logger;

    /// <summary>
    /// Создание экземпляра класса.
    /// </summary>
    /// <param name="applService">Сервис для работы с АРМ.</param>
    /// <param name="logger">Журнал.</param>
    public LicenseController(IApplService applService, ILogger<LicenseController> logger)
    {
        m_applService = applService;
        m_logger = logger;
    }

    /// <summary>
    /// Получить АРМ.
    /// </summary>
    /// <param name="cancellationToken">Токен отмены запроса.</param>
    [HttpGet]
    public async Task<IActionResult> GetApplication(CancellationToken cancellationToken)
    {
        try
        {
            var application = new ApplicationDto();
            var result = await m_applService.GetComplexIdAsync(cancellationToken);
            // GetComplexIdAsync returns a nullable value. When it is empty, a warning is logged
            // and the request ends with a bare 400 that has no problem body.
            if (!result.HasValue)
            {
                m_logger.LogWarning("Не удалось получить ID комплекса.");
                return BadRequest();
            }
            // Only Id is set on the DTO; every other member keeps its default.
            application.Id = result.Value;
            return Ok(application);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            m_logger.LogError(ex, "GetApplication");
            return Problem(ex.Message, null, 400, "GetApplication", ex.GetType().ToString());
        }
    }
}
