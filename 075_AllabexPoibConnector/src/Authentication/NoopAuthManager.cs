using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Allabex.IdentityModel;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>
/// Менеджер аутентификации, не выполняющий никаких действий.
/// </summary>
public class NoopAuthManager : IBaseAuthManager
{
    /// <summary>
    /// Метод выполняет действия во время входа пользователя в систему.
    /// </summary>
    /// <param name="httpContext"> Контекст запроса.</param>
    /// <param name="principal"> Данные о пользователе.</param>
    /// <param name="accessToken"> Токен доступа.</param>
    /// <returns> Задача.</returns>
    public Task SignInAsync(HttpContext httpContext, ClaimsPrincipal principal, string accessToken, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Метод выполняет действия во время выхода пользователя из системы.
    /// </summary>
    /// <param name="httpContext"> Контекст запроса.</param>
    /// <returns> Задача.</returns>
    public Task SignOutAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Метод проверяет наличие авторизации запроса.
    /// </summary>
    /// <param name="httpContext"> Контекст запроса.</param>
    /// <returns> Задача.</returns>
    public Task<AuthenticationTicket?> IsRequestAuthorizedAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        return Task.FromResult<AuthenticationTicket?>(default);
    }

    /// <summary>
    /// Метод возвращает сообщение для выхода пользователя из системы.
    /// </summary>
    /// <param name="context">контекст http-запроса.</param>
    /// <returns>Сообщение.</returns>
    public string GetLogoutMessage(HttpContext context)
    {
        return "";
    }

    /// <summary>
    /// Метод возвращает uri для перенаправления после выхода пользователя из системы.
    /// </summary>
    /// <param name="context">контекст http-запроса.</param>
    /// <returns>Uri.</returns>
    public string GetLogoutRedirectUri(HttpContext context)
    {
        return "";
    }

}
