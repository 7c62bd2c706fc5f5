using Allabex.Core.Data.Sanitizer;

namespace Allabex.Sanitizing;

/// <summary>
/// <see cref="IHtmlSanitizer"/> over the HtmlSanitizer package: removes script, event handlers,
/// dangerous URLs and every tag or attribute outside the allowed set.
/// </summary>
public class HtmlSanitizerService : IHtmlSanitizer
{
    private readonly Ganss.Xss.HtmlSanitizer m_sanitizer;

    public HtmlSanitizerService(SanitizerSettings settings)
    {
        m_sanitizer = new Ganss.Xss.HtmlSanitizer();
        if (settings?.AllowedTags != null)
        {
            m_sanitizer.AllowedTags.Clear();
            foreach (var tag in settings.AllowedTags)
                m_sanitizer.AllowedTags.Add(tag);
        }
        if (settings?.AllowedAttributes != null)
        {
            m_sanitizer.AllowedAttributes.Clear();
            foreach (var attribute in settings.AllowedAttributes)
                m_sanitizer.AllowedAttributes.Add(attribute);
        }
    }

    public string Sanitize(string html)
    {
        return html == null ? null : m_sanitizer.Sanitize(html);
    }
}
