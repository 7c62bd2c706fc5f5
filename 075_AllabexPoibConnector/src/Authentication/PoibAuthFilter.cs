using System.Threading.Tasks;
using Allabex.Poib.Connector.Configuration;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>
/// Фильтр доступа на основе охранного документа.
/// </summary>
public class PoibAuthFilter : IAsyncAuthorizationFilter
{
    /// <summary>
    /// Конфигурация приложения.
    /// </summary>
    private IConfiguration m_configuration;

    /// <summary>
    /// Конфигурационные данные ПОИБ.
    /// </summary>
    private readonly PoibOptions? m_poibOptions;

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="configuration"> Конфигурация приложения.</param>
    /// <param name="options"> Конфигурационные данные ПОИБ.</param>
    public PoibAuthFilter(IConfiguration configuration, IOptions<PoibOptions> options)
    {
        m_configuration = configuration;
        m_poibOptions = options?.Value;
    }

    /// <summary>
    /// Проверка аутентификации.
    /// </summary>
    /// <param name="context"> Контекст запроса.</param>
    /// <returns> Признак асинхронности.</returns>
    public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
    {
        if (!m_configuration.PoibEnabled() || m_poibOptions is not { ApiEnabled: true })
        {
            context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
        }
        await Task.CompletedTask;
    }
}
