internal sealed class WidowsHandler : StrokeStyleBase
{
    internal WidowsHandler()
        : base("widows", true, new NumericValue(2.0))
    {
    }

    internal override void vmethod_2(FormatContext context, Aspose.Words.ParagraphFormat paragraphFormat)
    {
        StyleNode node = context.method_8();
        // Any non-numeric value leaves widow control as it was.
        if (node.method_3() == NodeType2.Number)
        {
            // Any count above one, such as the default of 2, turns widow control on; one or less
            // turns it off.
            paragraphFormat.WidowControl = ((NumericValue)node).vmethod_2() > 1.0;
        }
    }

    protected override bool Accepts(StyleNode node)
    {
        return node.method_3() == NodeType2.Number;
    }
}
