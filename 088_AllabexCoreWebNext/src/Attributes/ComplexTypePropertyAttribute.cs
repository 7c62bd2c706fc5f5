using Allabex.Core.WebNext.ModelBinders;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.Core.WebNext.Attributes;

/// <summary>
/// Binds the marked property through FormDataJsonBinder instead of the default form binding.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
public class ComplexTypePropertyAttribute : ModelBinderAttribute
{
    public ComplexTypePropertyAttribute() : base(typeof(FormDataJsonBinder))
    {
    }
}
