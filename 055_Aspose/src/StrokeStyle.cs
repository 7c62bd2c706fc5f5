/*
 * Holds the settings of a line-drawing pen as plain fields behind get/set pairs: paint, width,
 * caps, join, miter limit, alignment, dash style and pattern, and compound array. Constructors
 * that take a color wrap it in a SolidPaint, and those without a width use 1. The brush-taking
 * constructor rejects null, while the parameterless one leaves the brush null. Dash style and dash
 * pattern are kept in step: a preset style swaps in one of the shared static patterns, and
 * assigning a pattern switches the style to Custom.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class StrokeStyle
{
    public StrokeStyle()
    {
    }

    public StrokeStyle(ColorValue brush)
        : this(brush, 1.0f)
    {
    }

    public StrokeStyle(ColorValue brush, float width)
        : this(new SolidPaint(brush), width)
    {
    }

    public StrokeStyle(BrushBase brush)
        : this(brush, 1.0f)
    {
    }

    public StrokeStyle(BrushBase brush, float width)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }

        m_brush = brush;
        m_Width = width;
    }

    /// <summary>
    /// Only the brush is copied deeply. The dash and compound arrays and the attribute set stay
    /// shared with the original, because CloneShallow copies references.
    /// </summary>
    public StrokeStyle Clone()
    {
        StrokeStyle clonePen = CloneShallow();
        // The check covers instances built with the parameterless constructor, whose brush is
        // null.
        if (m_brush != null)
        {
            clonePen.m_brush = m_brush.Clone();
        }

        return clonePen;
    }

    public StrokeStyle CloneShallow()
    {
        return (StrokeStyle)MemberwiseClone();
    }

    /// <summary>
    /// Returns the single instance created with this object; no member shown fills it, and clones
    /// made through CloneShallow or Clone hold that same instance.
    /// </summary>
    public PenAttributeSet GetAttributeSet()
    {
        return m_compoundArrayResult;
    }

    public PenAlignment GetAlignment()
    {
        return m_alignment;
    }

    public void SetAlignment(PenAlignment value)
    {
        m_alignment = value;
    }

    public float GetWidth()
    {
        return m_Width;
    }

    public void SetWidth(float value)
    {
        m_Width = value;
    }

    public LineCap GetStartCap()
    {
        return m_startCap;
    }

    public void SetStartCap(LineCap value)
    {
        m_startCap = value;
    }

    public LineCap GetEndCap()
    {
        return m_endCap;
    }

    public void SetEndCap(LineCap value)
    {
        m_endCap = value;
    }

    public LineJoin GetLineJoin()
    {
        return m_lineJoin;
    }

    public void SetLineJoin(LineJoin value)
    {
        m_lineJoin = value;
    }

    public BrushBase GetBrush()
    {
        return m_brush;
    }

    public void SetBrush(BrushBase value)
    {
        m_brush = value;
    }

    public float GetMiterLimit()
    {
        return m_miterLimit;
    }

    public void SetMiterLimit(float value)
    {
        m_miterLimit = value;
    }

    public float GetDashOffset()
    {
        return m_dashOffset;
    }

    public void SetDashOffset(float value)
    {
        m_dashOffset = value;
    }

    public DashCap GetDashCap()
    {
        return m_dashCap;
    }

    public void SetDashCap(DashCap value)
    {
        m_dashCap = value;
    }

    public DashStyle GetDashStyle()
    {
        return m_dashStyle;
    }

    public void SetDashStyle(DashStyle value)
    {
        m_dashStyle = value;
        // Example: SetDashStyle(DashStyle.DashDot) stores the static array {3, 1, 1, 1}, so
        // writing into the array GetDashPattern returns changes it for every StrokeStyle set to
        // that style.
        switch (m_dashStyle)
        {
            case DashStyle.Solid:
                m_dashArray = s_dashStyleSolid;
                break;

            case DashStyle.Dash:
                m_dashArray = s_dashStyleDash;
                break;

            case DashStyle.Dot:
                m_dashArray = s_dashStyleDot;
                break;

            case DashStyle.DashDot:
                m_dashArray = s_dashStyleDashDot;
                break;

            case DashStyle.DashDotDot:
                m_dashArray = s_dashStyleDashDotDot;
                break;

            case DashStyle.Custom:
                // No-Op; the pattern stays as assigned through SetDashPattern.
                break;

            default:
                // Values outside the named DashStyle members, such as a cast integer, reach this
                // branch and throw.
                throw new ArgumentException("Unknown dash style.");
        }
    }

    public float[] GetDashPattern()
    {
        return m_dashArray;
    }

    public void SetDashPattern(float[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        // The array is kept by reference, not copied, and an empty array is accepted. Because the
        // style becomes Custom here, a later SetDashStyle(DashStyle.Custom) keeps this pattern.
        m_dashArray = value;
        m_dashStyle = DashStyle.Custom;
    }

    public float[] GetCompoundArray()
    {
        return m_compoundArray;
    }

    public void SetCompoundArray(float[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        // Stored by reference without copying or checking its values.
        m_compoundArray = value;
    }

    // Patterns taken from GDI+.
    private static readonly float[] s_dashStyleDash = { 3.0f, 1.0f };
    private static readonly float[] s_dashStyleDashDot = { 3.0f, 1.0f, 1.0f, 1.0f };
    private static readonly float[] s_dashStyleDashDotDot = { 3.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };
    private static readonly float[] s_dashStyleDot = { 1.0f, 1.0f };
    private static readonly float[] s_dashStyleSolid = new float[0];

    /// <summary>
    /// Both arrays start as the same empty Solid pattern, which agrees with the default DashStyle
    /// value of Solid.
    /// </summary>
    private float[] m_dashArray = s_dashStyleSolid;
    private float[] m_compoundArray = s_dashStyleSolid;
    private float m_miterLimit = 10.0f;
    private float m_Width = 1.0f;
    private readonly PenAttributeSet m_compoundArrayResult = new PenAttributeSet();

    /// <summary>
    /// The enum fields start at their zero members: Center alignment, Flat caps and Miter join.
    /// </summary>
    private PenAlignment m_alignment;
    private BrushBase m_brush;
    private DashCap m_dashCap;
    private float m_dashOffset;
    private DashStyle m_dashStyle;
    private LineCap m_startCap;
    private LineCap m_endCap;
    private LineJoin m_lineJoin;
}
