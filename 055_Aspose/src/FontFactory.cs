/// <summary>
/// A single shared font source that ignores every requested name and style. It answers each lookup
/// with one default font from FontHelper.smethod_15, which is created once in the private
/// constructor.
/// </summary>
internal sealed class FontFactory : IFontSource, IFontProvider
{
    private readonly FontCache cache;
    private readonly Font2 defaultFont;
    private FontFactory()
    {
        cache = new FontCache(this);
        defaultFont = FontHelper.smethod_15();
    }

    /// <summary>
    /// This static readonly field is built once for the type, and GetInstance always returns it.
    /// </summary>
    private static readonly FontFactory instance = new FontFactory();
    public Font2 GetFont(string fontName, System.Drawing.FontStyle style)
    {
        return defaultFont;
    }

    public Font2 GetFallbackFont(string fontName, System.Drawing.FontStyle style)
    {
        return defaultFont;
    }

    /// <summary>
    /// Only size and style reach the FontMetrics; fontName is ignored.
    /// </summary>
    public FontMetrics CreateFont(string fontName, float size, System.Drawing.FontStyle style)
    {
        return new FontMetrics(size, style, defaultFont);
    }

    public FontMetrics CreateStyledFont(string fontName, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle simulatedStyle, bool simulate)
    {
        // simulatedStyle and simulate are ignored, so the result matches CreateFont for the same
        // size and style.
        return new FontMetrics(size, style, defaultFont);
    }

    public FontCache Cache
    {
        get
        {
            return cache;
        }
    }

    public static FontFactory GetInstance()
    {
        return instance;
    }
}
