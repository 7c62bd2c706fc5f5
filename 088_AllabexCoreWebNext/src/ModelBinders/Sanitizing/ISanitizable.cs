using Allabex.Core.Data.Sanitizer;

namespace Allabex.Core.WebNext.ModelBinders.Sanitizing;

/// <summary>
/// A request model that cleans its own text fields of markup with the sanitizer it is given.
/// </summary>
public interface ISanitizable
{
    /// <summary>
    /// Changes the model in place.
    /// </summary>
    void Sanitize(IHtmlSanitizer sanitizer);
}
