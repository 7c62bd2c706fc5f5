/// <summary>
/// Handles the padding-top property, named in the base constructor call. Every override first takes
/// a style node from the context through method_8. A paragraph hands that node and its top border
/// to method_7. A table or cell changes TopPadding only if smethod_1 returns true with a padding
/// value; otherwise it stays unchanged.
/// </summary>
internal sealed class TopPaddingHandler : PaddingHandlerBase
{
    internal TopPaddingHandler(PropertyKind propertyKind)
        : base("padding-top", propertyKind)
    {
    }

    internal override void vmethod_2(FormatContext context, Aspose.Words.ParagraphFormat paragraphFormat)
    {
        StyleNode node = context.method_8();
        method_7(node, paragraphFormat.Borders.Top);
    }

    internal override void vmethod_5(FormatContext context, Aspose.Words.Tables.Table table)
    {
        StyleNode node = context.method_8();
        double padding;
        if (PaddingHandlerBase.smethod_1(node, out padding))
        {
            table.TopPadding = padding;
        }
    }

    internal override void vmethod_7(FormatContext context, Aspose.Words.Tables.CellFormat cellFormat)
    {
        StyleNode node = context.method_8();
        double padding;
        if (PaddingHandlerBase.smethod_1(node, out padding))
        {
            cellFormat.TopPadding = padding;
        }
    }
}
