using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Allabex.IdentityModel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>
/// Класс метод управления аутентификацией и авторизацией пользователя через ПОИБ.
/// </summary>
public class PoibAuthManager : IBaseAuthManager
{
    /// <summary>
    /// Базовый менеджер управления процессом аутентификации и авторизации.
    /// </summary>
    private IBaseAuthManager m_authManager;

    /// <summary>
    /// Провайдер обработчика аутентификации.
    /// </summary>
    private IAuthenticationHandlerProvider m_handlers;

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="authManager"> Базовый менеджер управления процессом аутентификации и авторизации.</param>
    /// <param name="handlers"> Провайдер обработчика аутентификации.</param>
    public PoibAuthManager(IBaseAuthManager authManager, IAuthenticationHandlerProvider handlers)
    {
        m_authManager = authManager;
        m_handlers = handlers;
    }
    
    /// <summary>
    /// Метод выполняет действия во время входа пользователя в систему.
    /// </summary>
    /// <param name="httpContext"> Контекст запроса.</param>
    /// <param name="principal"> Данные о пользователе.</param>
    /// <param name="accessToken"> Токен доступа.</param>
    /// <param name="cancellationToken"> Признак отмены выполнения.</param>
    public async Task SignInAsync(HttpContext httpContext, ClaimsPrincipal principal, string accessToken, CancellationToken cancellationToken)
    {
        await m_authManager.SignInAsync(httpContext, principal, accessToken, cancellationToken);

        if (httpContext.Request.IsPoibRequest(out string? _))
        {
            if(await m_handlers.GetHandlerAsync(httpContext, "Cookies") is { })
            {
                var auth = await httpContext.AuthenticateAsync("Cookies");
                if (!auth.Succeeded)
                    await httpContext.SignInAsync("Cookies", principal);
            }
        }
    }

    /// <summary>
    /// Метод выполняет действия во время выхода пользователя из системы.
    /// </summary>
    /// <param name="httpContext"> Контекст запроса.</param>
    /// <param name="cancellationToken"> Признак отмены выполнения.</param>
    /// <returns> Задача.</returns>
    public Task SignOutAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        return m_authManager.SignOutAsync(httpContext, cancellationToken);
    }

    /// <summary>
    /// Метод проверяет наличие авторизации запроса.
    /// </summary>
    /// <param name="httpContext"> Контекст запроса.</param>
    /// <param name="cancellationToken"> Признак отмены выполнения.</param>
    /// <returns> Задача.</returns>
    public Task<AuthenticationTicket?> IsRequestAuthorizedAsync(HttpContext httpContext, CancellationToken cancellationToken)
    {
        return m_authManager.IsRequestAuthorizedAsync(httpContext, cancellationToken);
    }

    /// <summary>
    /// Метод возвращает сообщение для выхода пользователя из системы.
    /// </summary>
    /// <param name="context">контекст http-запроса.</param>
    /// <returns>Сообщение.</returns>
    public string GetLogoutMessage(HttpContext context)
    {
        if (context.Request.IsPoibRequest(out _))
        {
            return
                LocalizableResources.PoibAuthManager_GetLogoutMessage_Внимание__Выход_будет_осуществлен_из_всех_ИС_ФК__в_которых_Вы_работаете_в_текущий_момент__Вы_действительно_хотите_выйти_;
        }
        return m_authManager.GetLogoutMessage(context);
    }

    /// <summary>
    /// Метод возвращает uri для перенаправления после выхода пользователя из системы.
    /// </summary>
    /// <param name="context">контекст http-запроса.</param>
    /// <returns>Uri.</returns>
    public string GetLogoutRedirectUri(HttpContext context)
    {
        if (!context.Request.IsPoibRequest(out string? _))
        {
            return m_authManager.GetLogoutRedirectUri(context);
        }
        var request = context.Request;
        string baseUrl = $"{request.Scheme}{Uri.SchemeDelimiter}{request.Host}";
        string redirect = Base64UrlEncoder.Encode($"{baseUrl}{request.PathBase}");
        return baseUrl + "/poib/signin/logout?redirect=" + redirect;
    }
}
