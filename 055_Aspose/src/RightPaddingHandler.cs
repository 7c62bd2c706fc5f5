/// <summary>
/// Handles the padding-right property, whose name goes to the base constructor. Each override takes
/// a style node from the context via method_8. For paragraphs, the node goes with the right border
/// to the base method_7. Tables and cells get RightPadding set only when smethod_1 yields a value;
/// otherwise their existing padding stays.
/// </summary>
internal sealed class RightPaddingHandler : PaddingHandlerBase
{
    internal RightPaddingHandler(PropertyKind propertyKind)
        : base("padding-right", propertyKind)
    {
    }

    internal override void vmethod_2(FormatContext context, Aspose.Words.ParagraphFormat paragraphFormat)
    {
        StyleNode node = context.method_8();
        method_7(node, paragraphFormat.Borders.Right);
    }

    internal override void vmethod_5(FormatContext context, Aspose.Words.Tables.Table table)
    {
        StyleNode node = context.method_8();
        double padding;
        if (PaddingHandlerBase.smethod_1(node, out padding))
        {
            table.RightPadding = padding;
        }
    }

    internal override void vmethod_7(FormatContext context, Aspose.Words.Tables.CellFormat cellFormat)
    {
        StyleNode node = context.method_8();
        double padding;
        if (PaddingHandlerBase.smethod_1(node, out padding))
        {
            cellFormat.RightPadding = padding;
        }
    }
}
