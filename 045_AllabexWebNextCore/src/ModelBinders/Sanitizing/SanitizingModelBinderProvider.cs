/*
 * Supplies a SanitizingModelBinder for ISanitizable model types. It returns null when there is no
 * current request, no sanitizer is registered, or the request already carries the type's marker,
 * letting later providers choose the binder.
 */
using Allabex.Core.Data.Sanitizer;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.ModelBinders.Sanitizing
{
    public class SanitizingModelBinderProvider : IModelBinderProvider
    {
        private static readonly Type SanitizableType = typeof(ISanitizable);

        public IModelBinder? GetBinder(ModelBinderProviderContext context)
        {
            var modelType = context.Metadata.ModelType;

            if (!IsSanitizableType(modelType))
            {
                return null;
            }

            var httpContext = context.Services.GetService<IHttpContextAccessor>()?.HttpContext;
            if (httpContext is null)
            {
                return null;
            }

            var markerKey = modelType.GetMarkerKey();
            // The marker is present once SanitizingModelBinder has started binding this type, so
            // its inner factory call reaches the ordinary binder.
            if (httpContext.Items.ContainsKey(markerKey))
            {
                return null;
            }

            var sanitizer = context.Services.GetService<IHtmlSanitizer>();
            if (sanitizer is null)
            {
                return null;
            }

            var factory = context.Services.GetRequiredService<IModelBinderFactory>();

            return new SanitizingModelBinder(factory, sanitizer);
        }

        /// <summary>
        /// True for the interface itself and for every type that implements it.
        /// </summary>
        private static bool IsSanitizableType(Type? type) =>
            type is not null && SanitizableType.IsAssignableFrom(type);
    }
}
