/*
 * Lets requests through unchanged unless the IsPoibRequest extension recognises them as POIB
 * requests. Recognised requests go on only when the authorization policy from PoibOptions allows
 * them. That policy is combined from the options on the first checked request and then cached in a
 * field for the middleware's lifetime. A denied request is answered with a challenge or a forbid
 * and ends here, without reaching the next pipeline step.
 */
using Allabex.Poib.Connector.Configuration;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Policy;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

namespace Allabex.Poib.Connector.Authentication;

/// <summary>Класс промежуточной обработки запросов к POIB</summary>
public class PoibMiddleware
{
    private readonly RequestDelegate m_next;
    private readonly IAuthorizationPolicyProvider m_policyProvider;

    /// <summary>Параметры POIB</summary>
    private readonly PoibOptions m_poibOptions;

    /// <summary>Политика авторизации</summary>
    private AuthorizationPolicy? m_authorizationPolicy;

    /// <summary>Конструктор</summary>
    /// <param name="next">Делегат следующего элемента конвеера запросов</param>
    /// <param name="policyProvider">Поставщик политик авторизации</param>
    /// <param name="options">Параметры POIB</param>
    public PoibMiddleware(RequestDelegate next, IAuthorizationPolicyProvider policyProvider, IOptions<PoibOptions> options)
    {
        m_next = next;
        m_policyProvider = policyProvider;
        // Options are read once when the middleware is built, and a null options object fails at
        // startup rather than on the first request.
        m_poibOptions = options?.Value ?? throw new ArgumentNullException(nameof(options));
    }

    /// <summary>Обработать запрос</summary>
    /// <param name="context">Контекст HTTP текущего запроса</param>
    /// <param name="policyEvaluator">Компонент обработки политики авторизации</param>
    public async Task InvokeAsync(HttpContext context, IPolicyEvaluator policyEvaluator)
    {
        if (context.Request.IsPoibRequest(out string _))
        {
            bool accessGranted = await AuthorizeAsync(context, policyEvaluator);

            // On denial the response has already been set by ChallengeAsync or ForbidAsync, so
            // returning here ends the pipeline without calling the next delegate.
            if (!accessGranted)
            {
                return;
            }

            await m_next(context);
        }
        else
        {
            await m_next(context);
        }
    }

    /// <summary>Выполнить авторизацию пользователя при необходимости</summary>
    /// <param name="context">Контекст запроса</param>
    /// <param name="policyEvaluator">Интерпретатор политики авторизации</param>
    /// <returns>Истина, если пользователь авторизован</returns>
    private async Task<bool> AuthorizeAsync(HttpContext context, IPolicyEvaluator policyEvaluator)
    {
        // Starts as false, so true is returned only when no Authorization is configured or the
        // policy check succeeds.
        bool authorized = false;

        // With no Authorization set in the options, every POIB request is allowed without any
        // authentication.
        if (m_poibOptions.Authorization is null)
        {
            authorized = true;
        }
        else if ((m_authorizationPolicy ??= await AuthorizationPolicy.CombineAsync(m_policyProvider, [m_poibOptions.Authorization])) != null)
        {
            // Authentication runs first because its result supplies the user that AuthorizeAsync
            // checks against the cached policy.
            var authenticationResult = await policyEvaluator.AuthenticateAsync(m_authorizationPolicy, context);
            var authorizationResult = await policyEvaluator.AuthorizeAsync(this.m_authorizationPolicy, authenticationResult, context, resource: null);

            if (authorizationResult.Succeeded)
            {
                authorized = true;
            }
            else if (authorizationResult.Challenged)
            {
                // Challenged means the caller is not authenticated, so each policy scheme is asked
                // to request credentials.
                await ChallengeAsync(context);
            }
            else if (authorizationResult.Forbidden)
            {
                // Forbidden means the caller is authenticated but fails the policy.
                await ForbidAsync(context);
            }
        }

        return authorized;
    }

    private async Task ChallengeAsync(HttpContext context)
    {
        // Every scheme listed on the policy is challenged in turn. When the list is empty, the
        // default authentication scheme handles the challenge instead.
        if (m_authorizationPolicy?.AuthenticationSchemes is not null && m_authorizationPolicy.AuthenticationSchemes.Count > 0)
        {
            foreach (var scheme in m_authorizationPolicy.AuthenticationSchemes)
            {
                await context.ChallengeAsync(scheme);
            }
        }
        else
        {
            await context.ChallengeAsync();
        }
    }

    private async Task ForbidAsync(HttpContext context)
    {
        // Uses the same scheme choice as ChallengeAsync, but each scheme writes a forbid response
        // instead.
        if (m_authorizationPolicy?.AuthenticationSchemes is not null && m_authorizationPolicy.AuthenticationSchemes.Count > 0)
        {
            foreach (var scheme in m_authorizationPolicy.AuthenticationSchemes)
            {
                await context.ForbidAsync(scheme);
            }
        }
        else
        {
            await context.ForbidAsync();
        }
    }
}
