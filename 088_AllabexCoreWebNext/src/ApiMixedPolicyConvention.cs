using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Allabex.Core.WebNext;

/// <summary>
/// Puts the actions under the API_MIXED policy, so a request with no signed-in user is answered 401; an action
/// marked [AllowAnonymous] (itself or its controller) stays open, and one that checks its callers by an
/// authorization filter of its own (the connectors' APIs the outside servers call: POIB events, SCIM, GAR) keeps that check alone.
/// </summary>
public class ApiMixedPolicyConvention : IActionModelConvention
{
    public const string POLICY = "API_MIXED";

    public void Apply(ActionModel action)
    {
        if (!action.Filters.Concat(action.Controller.Filters).Any(IsAuthorizationFilter))
            action.Filters.Add(new AuthorizeFilter(POLICY));
    }

    private static bool IsAuthorizationFilter(IFilterMetadata filter)
    {
        var type = filter switch
        {
            ServiceFilterAttribute service => service.ServiceType,
            TypeFilterAttribute typeFilter => typeFilter.ImplementationType,
            _ => filter.GetType()
        };
        return typeof(IAuthorizationFilter).IsAssignableFrom(type) || typeof(IAsyncAuthorizationFilter).IsAssignableFrom(type);
    }
}
