namespace Allabex.Sanitizing;

/// <summary>
/// Settings of the sanitizer (section "Sanitizer"); without them the default safe set of the
/// HtmlSanitizer package is kept.
/// </summary>
public class SanitizerSettings
{
    public const string NAME = "Sanitizer";

    /// <summary>
    /// Tags kept in the text; when given, no other tag is kept.
    /// </summary>
    public List<string> AllowedTags { get; set; }

    /// <summary>
    /// Attributes kept on the tags; when given, no other attribute is kept.
    /// </summary>
    public List<string> AllowedAttributes { get; set; }
}
