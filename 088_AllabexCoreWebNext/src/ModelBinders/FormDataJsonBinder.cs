using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;

namespace Allabex.Core.WebNext.ModelBinders;

/// <summary>
/// Binds a value that the client posts as JSON text in one form field (numbers, lists, objects).
/// A missing or empty field leaves the value unbound; text that is not JSON of the value's type is a
/// model error.
/// </summary>
public class FormDataJsonBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        var valueResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
        if (valueResult == ValueProviderResult.None)
            return Task.CompletedTask;

        bindingContext.ModelState.SetModelValue(bindingContext.ModelName, valueResult);
        var text = valueResult.FirstValue;
        if (string.IsNullOrEmpty(text))
            return Task.CompletedTask;

        try
        {
            var value = JsonConvert.DeserializeObject(text, bindingContext.ModelType);
            bindingContext.Result = ModelBindingResult.Success(value);
        }
        catch (JsonException ex)
        {
            bindingContext.ModelState.TryAddModelError(bindingContext.ModelName, ex.Message);
        }
        return Task.CompletedTask;
    }
}
