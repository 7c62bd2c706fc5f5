using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Allabex.WebNext.Core.Attributes;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
public class DisableFormValueModelBindingAttribute : Attribute, IResourceFilter
{
    /// <summary>
    /// Removing the form value providers keeps MVC from reading the form body during binding, so an
    /// action can stream the multipart body itself.
    /// </summary>
    public void OnResourceExecuting(ResourceExecutingContext context)
    {
        var factories = context.ValueProviderFactories;
        factories.RemoveType<FormValueProviderFactory>();
        factories.RemoveType<FormFileValueProviderFactory>();
        factories.RemoveType<JQueryFormValueProviderFactory>();
    }

    /// <summary>
    /// Nothing needs restoring after the action runs.
    /// </summary>
    public void OnResourceExecuted(ResourceExecutedContext context)
    {
    }
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
public class MultipartFormDataAttribute : ActionFilterAttribute
{
    public override void OnActionExecuting(ActionExecutingContext context)
    {
        // Any request that is not multipart/form-data is answered with 415 before the action runs.
        var request = context.HttpContext.Request;

        // If the request doesn't have a form content type and the
        // request isn't of type multipart/form-data or
        // the Content-Type header is missing
        if (!request.HasFormContentType ||
            !request.ContentType.StartsWith("multipart/form-data",
                StringComparison.OrdinalIgnoreCase))
        {
            // Set the result to return a 415 code
            context.Result = new StatusCodeResult(StatusCodes.Status415UnsupportedMediaType);
        }
    }
}
