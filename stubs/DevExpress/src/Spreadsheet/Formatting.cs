// Stands in for the renamed DevExpress spreadsheet's formatting (styles, font, fill, borders, alignment):
// each reads and writes the ClosedXML formatting of a range's cells; a style kept in the workbook by its
// name holds the formatting it gives the cells it is set on.
using System.Drawing;
using ClosedXML.Excel;

namespace MKS.Spreadsheet;

public class Style
{
    private readonly CellRange m_range;

    internal Style(string name, CellRange range)
    {
        Name = name;
        m_range = range;
        Font = new SpreadsheetFont(range);
    }

    public string Name { get; }

    public SpreadsheetFont Font { get; }

    /// <summary>
    /// Only the bold setting reaches the cells here, whereas setting a named style in DevExpress
    /// gives the cells all of that style's formatting, including its fill, borders and alignment.
    /// </summary>
    internal void ApplyTo(CellRange range)
    {
        if (Font.StoredBold.HasValue)
            range.Font().Bold = Font.StoredBold.Value;
    }
}

public class SpreadsheetFont
{
    private readonly CellRange m_range;

    internal SpreadsheetFont(CellRange range) => m_range = range;

    internal bool? StoredBold { get; private set; }

    public bool Bold
    {
        get => m_range?.Font().Bold ?? StoredBold == true;
        set
        {
            if (m_range == null)
                StoredBold = value;
            else
                m_range.Font().Bold = value;
        }
    }
}

/// <summary>
/// The named styles of a workbook.
/// </summary>
public class StyleCollection
{
    private readonly Dictionary<string, Style> m_styles = new(StringComparer.OrdinalIgnoreCase);

    public bool Contains(string name) => m_styles.ContainsKey(name);

    public Style Add(string name) => m_styles[name] = new Style(name, null);

    public Style this[string name] => m_styles[name];
}

public enum PatternType
{
    None,
    Solid
}

public class Fill
{
    private readonly CellRange m_range;

    internal Fill(CellRange range) => m_range = range;

    public PatternType PatternType
    {
        // Any ClosedXML pattern other than none reads as Solid in this stub, and only None or
        // Solid can be written, whereas DevExpress's PatternType names more patterns than these
        // two.
        get => m_range.XLStyle.Fill.PatternType == XLFillPatternValues.None ? PatternType.None : PatternType.Solid;
        set => m_range.XLStyle.Fill.PatternType = value == PatternType.None ? XLFillPatternValues.None : XLFillPatternValues.Solid;
    }

    public Color BackgroundColor
    {
        get => m_range.XLStyle.Fill.BackgroundColor.Color;
        set => m_range.XLStyle.Fill.BackgroundColor = XLColor.FromColor(value);
    }
}

public enum BorderLineStyle
{
    None,
    Thin,
    Medium,
    Thick,
    Dashed,
    Dotted,
    Double
}

public class Borders
{
    private readonly CellRange m_range;

    internal Borders(CellRange range) => m_range = range;

    public Border TopBorder => new(m_range);

    /// <summary>
    /// Every border of every cell of the range.
    /// </summary>
    public void SetAllBorders(Color color, BorderLineStyle style)
    {
        var border = m_range.XLStyle.Border;
        var line = Border.ToXL(style);
        border.SetTopBorder(line).Border.SetBottomBorder(line).Border.SetLeftBorder(line).Border.SetRightBorder(line)
            .Border.SetInsideBorder(line).Border.SetOutsideBorder(line);
        if (style != BorderLineStyle.None)
            border.SetTopBorderColor(XLColor.FromColor(color)).Border.SetBottomBorderColor(XLColor.FromColor(color)).Border.SetLeftBorderColor(XLColor.FromColor(color))
                .Border.SetRightBorderColor(XLColor.FromColor(color)).Border.SetInsideBorderColor(XLColor.FromColor(color)).Border.SetOutsideBorderColor(XLColor.FromColor(color));
        m_range.Worksheet.Workbook.Modified = true;
    }
}

/// <summary>
/// The top border of a range (of its first cell when read).
/// </summary>
public class Border
{
    private readonly CellRange m_range;

    internal Border(CellRange range) => m_range = range;

    public Color Color => m_range.Range.FirstCell().Style.Border.TopBorderColor.Color;

    internal static XLBorderStyleValues ToXL(BorderLineStyle style) => style switch
    {
        BorderLineStyle.Thin => XLBorderStyleValues.Thin,
        BorderLineStyle.Medium => XLBorderStyleValues.Medium,
        BorderLineStyle.Thick => XLBorderStyleValues.Thick,
        BorderLineStyle.Dashed => XLBorderStyleValues.Dashed,
        BorderLineStyle.Dotted => XLBorderStyleValues.Dotted,
        BorderLineStyle.Double => XLBorderStyleValues.Double,
        _ => XLBorderStyleValues.None
    };
}

public enum SpreadsheetHorizontalAlignment
{
    General,
    Left,
    Center,
    Right,
    Fill,
    Justify,
    CenterContinuous,
    Distributed
}

public class Alignment
{
    private readonly CellRange m_range;

    internal Alignment(CellRange range) => m_range = range;

    public SpreadsheetHorizontalAlignment Horizontal
    {
        get => Enum.Parse<SpreadsheetHorizontalAlignment>(m_range.XLStyle.Alignment.Horizontal.ToString());
        set => m_range.XLStyle.Alignment.Horizontal = Enum.Parse<XLAlignmentHorizontalValues>(value.ToString());
    }
}

internal static class RangeFontExtensions
{
    internal static IXLFont Font(this CellRange range) => range.XLStyle.Font;
}
