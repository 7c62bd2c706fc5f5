/*
 * Renders a document's frameset as an HTML table carrying the configured table class, with frames
 * written as iframe elements carrying the frame class. The frameset's Rows or Columns state
 * selects WriteRows or WriteColumns. Frame settings become iframe attributes and one CSS style.
 * Settings an iframe cannot express are only reported as hints through the warning reporter.
 * SetWidth and SetHeight turn a frame's weight into a pixel or percent length.
 */
using Aspose.Words;

internal sealed partial class FrameExporter
{
    private readonly HtmlWriter writer;
    private readonly ResourceNamer resources;
    private readonly WarningReporter warnings;
    private readonly string tableClass;
    private readonly string frameClass;

    internal FrameExporter(HtmlWriter writer, ResourceNamer resources, WarningReporter warnings, string tableClass, string frameClass)
    {
        this.writer = writer;
        this.resources = resources;
        this.warnings = warnings;
        this.tableClass = tableClass;
        this.frameClass = frameClass;
    }

    internal void ExportDocument(Document document)
    {
        this.WriteTable(document.GetFrameset());
    }

    private void WriteTable(CacheItem frameset)
    {
        this.writer.StartElement("table");
        this.writer.WriteAttribute("class", this.tableClass);
        // Any state other than Rows or Columns writes an empty table.
        switch (frameset.GetState())
        {
            case EntryState.Rows:
                this.WriteRows(frameset);
                break;

            case EntryState.Columns:
                this.WriteColumns(frameset);
                break;
        }
        this.writer.EndElement("table");
    }

    private void WriteInlineFrame(CacheItem frame)
    {
        this.writer.StartElement("iframe");
        this.writer.WriteAttribute("class", this.frameClass);
        // Styles gather here and are written once, as a single style attribute, just before the
        // element closes.
        StyleDefinition style = new StyleDefinition();
        style.Set("border", "none");
        if (CharacterClassifier.IsNotEmpty(frame.GetKey()))
        {
            this.writer.WriteAttribute("title", frame.GetKey());
        }
        if (CharacterClassifier.IsNotEmpty(frame.GetFileName()))
        {
            this.writer.WriteAttribute("name", frame.GetFileName());
        }
        if (CharacterClassifier.IsNotEmpty(frame.GetContentType()))
        {
            // The path is URL-encoded first and then cut down to its file name, so src holds only
            // the encoded file name.
            string text = UrlUtil.Encode(this.resources.GetFramePath(frame));
            this.writer.WriteAttribute("src", System.IO.Path.GetFileName(text));
        }
        // Hit count feeds the left and right margins and size feeds the top and bottom ones, both
        // converted to points; a zero or negative value writes no margin.
        if (frame.GetHitCount() > 0)
        {
            style.SetLength("margin-left", UnitConverter.ToPoints(frame.GetHitCount()), LengthUnit.Point);
            style.SetLength("margin-right", UnitConverter.ToPoints(frame.GetHitCount()), LengthUnit.Point);
        }
        if (frame.GetSize() > 0)
        {
            style.SetLength("margin-top", UnitConverter.ToPoints(frame.GetSize()), LengthUnit.Point);
            style.SetLength("margin-bottom", UnitConverter.ToPoints(frame.GetSize()), LengthUnit.Point);
        }
        // Neither of these settings can be written on an iframe, so each one only raises a hint
        // and leaves the output unchanged.
        if (frame.GetIsDirty())
        {
            this.warnings.Warn(WarningType.Hint, "Frame.NoResize property doesn't have a counterpart in iframe HTML element and has been ignored.");
        }
        if (frame.GetCompression() != CompressionMode2.Auto)
        {
            this.warnings.Warn(WarningType.Hint, "Frame.ScrollType property doesn't have a counterpart in iframe HTML5 element and has been ignored.");
        }
        this.writer.WriteStyle(style.ToCssText());
        this.writer.EndElement("iframe");
    }

    /// <summary>
    /// Number and Pixels both give a pixel width from the weight, Percent gives a percentage, and
    /// any other priority sets no width.
    /// </summary>
    private static void SetWidth(CacheItem frame, StyleDefinition style)
    {
        switch (frame.GetPriority())
        {
            case CachePriority.Number:
            case CachePriority.Pixels:
                style.SetLength("width", frame.GetWeight(), LengthUnit.Pixel);
                break;

            case CachePriority.Percent:
                style.SetPercent("width", frame.GetWeight());
                break;
        }
    }

    /// <summary>
    /// Same mapping as SetWidth, applied to height.
    /// </summary>
    private static void SetHeight(CacheItem frame, StyleDefinition style)
    {
        switch (frame.GetPriority())
        {
            case CachePriority.Number:
            case CachePriority.Pixels:
                style.SetLength("height", frame.GetWeight(), LengthUnit.Pixel);
                break;

            case CachePriority.Percent:
                style.SetPercent("height", frame.GetWeight());
                break;
        }
    }
}
