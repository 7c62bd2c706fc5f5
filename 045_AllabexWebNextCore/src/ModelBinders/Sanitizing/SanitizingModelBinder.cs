/*
 * Binds a model with whichever binder the factory would otherwise pick, then lets the bound model
 * clean its own fields through the HTML sanitizer. A per-request marker in HttpContext.Items tells
 * the provider to step aside, so the inner factory call does not return this binder again.
 */
using Allabex.Core.Data.Sanitizer;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Allabex.WebNext.Core.ModelBinders.Sanitizing
{
    public class SanitizingModelBinder : IModelBinder
    {
        private readonly IHtmlSanitizer m_sanitizer;
        private readonly IModelBinderFactory m_modelBinderFactory;

        public SanitizingModelBinder(IModelBinderFactory modelBinderFactory, IHtmlSanitizer sanitizer)
        {
            m_sanitizer = sanitizer;
            m_modelBinderFactory = modelBinderFactory;
        }

        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var httpContext = bindingContext.ActionContext.HttpContext;
            if (httpContext is null)
                throw new InvalidOperationException("HttpContext is required for SanitizingModelBinder.");

            // Ставим маркер приемником
            var markerKey = bindingContext.ModelMetadata.ModelType.GetMarkerKey();
            // Must be set before CreateBinder runs; without it the provider would hand back
            // another SanitizingModelBinder and binding would recurse.
            bindingContext.ActionContext.HttpContext.Items[markerKey] = true;

            // Создаём биндер
            var innerContext = new ModelBinderFactoryContext
            {
                Metadata = bindingContext.ModelMetadata,
                BindingInfo = null,
                CacheToken = bindingContext.ModelMetadata
            };
            var binder = m_modelBinderFactory.CreateBinder(innerContext);

            await binder.BindModelAsync(bindingContext);

            // Failed or skipped binding leaves no model to sanitize.
            if (!bindingContext.Result.IsModelSet)
                return;

            var model = bindingContext.Result.Model;

            if (model is ISanitizable sanitizableModel)
            {
                try
                {
                    sanitizableModel.Sanitize(m_sanitizer);
                }
                catch (Exception ex)
                {
                    // An exception from Sanitize becomes a model-state error under this model's
                    // name instead of failing the request.
                    bindingContext.ModelState.TryAddModelError(
                        bindingContext.ModelName,
                        $"Sanitization failed: {ex.Message}"
                    );
                }
            }
        }
    }
}
