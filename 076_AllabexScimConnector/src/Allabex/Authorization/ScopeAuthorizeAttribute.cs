using Allabex.Authorization.Policies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Policy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Authorization;

/// <summary>
/// Checks a request against the <see cref="IAuthorizationPolicy"/> registered under the key. A policy
/// that is missing or switched off lets the request through; otherwise an unauthenticated request is
/// challenged and one that fails the policy is forbidden.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
public class ScopeAuthorizeAttribute : Attribute, IAsyncAuthorizationFilter
{
    public ScopeAuthorizeAttribute(string policyKey)
    {
        PolicyKey = policyKey;
    }

    public string PolicyKey { get; }

    public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
    {
        var services = context.HttpContext.RequestServices;
        var policy = services.GetKeyedService<IAuthorizationPolicy>(PolicyKey);
        if (policy is not { Enabled: true })
            return;

        var policyBuilder = new AuthorizationPolicyBuilder();
        policy.ConfigurePolicy(policyBuilder);
        var authorizationPolicy = policyBuilder.Build();

        var evaluator = services.GetRequiredService<IPolicyEvaluator>();
        var authentication = await evaluator.AuthenticateAsync(authorizationPolicy, context.HttpContext);
        var authorization = await evaluator.AuthorizeAsync(authorizationPolicy, authentication, context.HttpContext, context);
        if (authorization.Challenged)
            context.Result = new ChallengeResult(authorizationPolicy.AuthenticationSchemes.ToArray());
        else if (authorization.Forbidden)
            context.Result = new ForbidResult(authorizationPolicy.AuthenticationSchemes.ToArray());
    }
}
