/// <summary>
/// A base class for measuring strings and keeping the scaled vertical metrics of a font.
/// </summary>
internal abstract class AbstractTextMeasurer : IFontMeasure
{
    /// <summary>
    /// When width adjustment is requested, fonts listed here have their character widths multiplied
    /// by 1.007.
    /// </summary>
    private static readonly string[] AdjustedFontNames = new string[] {
        "FangSong", "KaiTi",
        "MS Gothic", "MS Mincho", "MS PGothic", "MS PMincho", "MS UI Gothic",
        "NSimSun", "SimHei", "SimSun", "SimSun-ExtB"
    };

    protected readonly Font2 Metrics;
    private readonly bool adjustWidths;
    private float ascent;
    private float descent;
    private float lineSpacing;

    /// <summary>
    /// Returns the width of the character for the given font size.
    /// </summary>
    protected abstract float GlyphWidth(int codepoint, float fontSize);

    internal AbstractTextMeasurer(Font2 metrics, float fontSize, bool adjustForFont, bool adjustVerticalMetrics)
    {
        Metrics = metrics;
        adjustWidths = adjustForFont && IsAdjustedFont(metrics.GetName());

        int fontAscent = metrics.GetAscent();
        int fontDescent = metrics.GetDescent();
        int fontLineSpacing = metrics.GetLineSpacing();
        if (adjustVerticalMetrics && metrics.NeedsMetricsAdjustment())
        {
            AdjustAndSetMetrics(fontAscent, fontDescent, fontLineSpacing, fontSize);
            // The adjusted metrics replace the plain scaling below.
            return;
        }
        SetMetrics(fontAscent, fontDescent, fontLineSpacing, fontSize);
    }

    /// <summary>
    /// Returns the width of the passed character.
    /// </summary>
    public float GetValueAt(int codepoint, float fontSize)
    {
        // With an adjusted font, a width of 5.0 becomes 5.035.
        return GlyphWidth(codepoint, fontSize) * GetWidthFactor();
    }

    /// <summary>
    /// Returns the width of the passed text as the sum of its character widths.
    /// </summary>
    public float GetValueFor(string text, float fontSize)
    {
        float width = 0f;
        foreach (int codepoint in new CodePointEnumerator(text))
        {
            // Empty text measures 0.
            width += GetValueAt(codepoint, fontSize);
        }
        return width;
    }

    /// <summary>
    /// GetCurrent, GetDefault and GetMinimum hold the scaled ascent, descent and line spacing, in
    /// that order.
    /// </summary>
    public float GetCurrent()
    {
        return ascent;
    }

    public void SetCurrent(float value)
    {
        ascent = value;
    }

    public float GetDefault()
    {
        return descent;
    }

    public void SetDefault(float value)
    {
        descent = value;
    }

    public float GetMinimum()
    {
        return lineSpacing;
    }

    public void SetMinimum(float value)
    {
        lineSpacing = value;
    }

    private bool IsAdjustedFont(string fontName)
    {
        return StringUtilities.ArrayContains(AdjustedFontNames, fontName);
    }

    private float GetWidthFactor()
    {
        if (!adjustWidths)
            return 1f;

        return 1.007f;
    }

    /// <summary>
    /// Example with ascent 900, descent 300 and em 1000: the excess of 200 splits 100/100 and the
    /// gap is 360 - 200 = 160. This gives ascent 1000, descent 400 and line spacing 1560. Descent
    /// stays 400 because 800 + 1000 exceeds 1560.
    /// </summary>
    private void AdjustAndSetMetrics(int fontAscent, int fontDescent, int fontLineSpacing, float fontSize)
    {
        int excess = fontAscent + fontDescent - Metrics.GetEmHeight();
        // An odd excess gives the extra unit to the descent. A negative excess shrinks both.
        int ascentShare = excess / 2;
        int descentShare = excess - ascentShare;

        int gap = (int)(0.3 * (fontAscent + fontDescent)) - excess;
        // The gap never goes below zero.
        if (gap < 0)
            gap = 0;

        fontAscent += ascentShare;
        fontDescent += descentShare;
        fontLineSpacing = fontAscent + fontDescent + gap;

        int doubledDescent = fontDescent * 2;
        if (doubledDescent + fontAscent <= fontLineSpacing)
            fontDescent = doubledDescent;

        SetMetrics(fontAscent, fontDescent, fontLineSpacing, fontSize);
    }

    private void SetMetrics(int fontAscent, int fontDescent, int fontLineSpacing, float fontSize)
    {
        ascent = Metrics.ScaleToSize(fontAscent, fontSize);
        descent = Metrics.ScaleToSize(fontDescent, fontSize);
        lineSpacing = Metrics.ScaleToSize(fontLineSpacing, fontSize);
    }
}
