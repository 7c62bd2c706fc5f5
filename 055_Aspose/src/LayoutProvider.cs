/// <summary>
/// Builds one page layout from size, bounds and options and keeps it together with the given font
/// source. CreateRenderer returns a new LayoutRenderer on each call.
/// </summary>
internal sealed class LayoutProvider : ILayoutProvider
{
    private readonly PageLayout2 layout;
    private readonly IFontSource fontSource;
    public LayoutProvider(System.Drawing.SizeF pageSize, System.Drawing.RectangleF bounds, LayoutOptions2 options, IFontSource fonts)
    {
        // The font source is stored as given and is not passed to PageLayout2.
        fontSource = fonts;
        layout = new PageLayout2(pageSize, bounds, options);
    }

    public IRenderer CreateRenderer()
    {
        return new LayoutRenderer();
    }

    public ILayout GetLayout()
    {
        return layout;
    }

    public IFontSource Fonts
    {
        get
        {
            return fontSource;
        }
    }
}
