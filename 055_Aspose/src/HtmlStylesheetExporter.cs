/*
 * Writes the collected CSS rules as one style element of type text/css inside the document's head.
 * The head is found by name from the root and written through a separate writer positioned on that
 * element.
 */
using Aspose.Words.Saving;

internal sealed class HtmlStylesheetExporter : CssExportBase
{
    internal HtmlStylesheetExporter(HtmlSaveOptions saveOptions, Aspose.Words.Document document, bool embedded, WarningCollector warnings) : base(saveOptions, document, embedded, warnings)
    {
    }

    protected override void WriteStyles(string[] rules, HtmlWriter writer)
    {
        HtmlElement head = writer.GetDocument().GetRoot().FindElement("head");
        HtmlWriter headWriter = new HtmlWriter(head);
        headWriter.StartElement("style");
        headWriter.WriteAttribute("type", "text/css");
        headWriter.WriteText(this.JoinCssRules(rules, false), true);
        headWriter.EndElement("style");
    }
}
