/*
 * Writes a document's frameset as nested HTML frameset and frame elements, recursing into any
 * child that has children of its own. While the children are written, their sizes are joined into
 * one list. That list is then attached as the rows or cols attribute of the parent element
 * captured at the start. Each frame property becomes a frame attribute only when it holds a value.
 */
using Aspose.Words;
using System;
using System.IO;

internal sealed class FrameSetExporter
{
    private readonly HtmlWriter writer;
    private readonly ResourceNamer resources;

    internal FrameSetExporter(HtmlWriter writer, ResourceNamer resources)
    {
        this.writer = writer;
        this.resources = resources;
    }

    internal void ExportDocument(Document document)
    {
        this.WriteFrameset(document.GetFrameset());
    }

    private void WriteFrameset(CacheItem frameset)
    {
        this.writer.StartElement("frameset");
        // The element is captured before the children are written because the rows or cols text is
        // only complete after the loop; it is then added directly to this element's attribute
        // list.
        HtmlElement element = this.writer.GetCurrentElement();
        string text = string.Empty;
        foreach (CacheItem child in frameset.GetItems())
        {
            // Each child's size text joins the list, comma-separated. For example, children at 30
            // percent, 200 pixels and an unknown priority give 30%,200px,*.
            string property = GetSizeText(child);
            if (text.Length != 0)
            {
                text = text + ",";
            }
            text += property;
            if (child.HasItems())
            {
                this.WriteFrameset(child);
            }
            else
            {
                this.WriteFrame(child);
            }
        }
        // A frameset in neither the Rows nor the Columns state gets no rows or cols attribute.
        switch (frameset.GetState())
        {
            case EntryState.Rows:
                element.GetAttributes().Add(new HtmlAttribute("rows", text));
                break;

            case EntryState.Columns:
                element.GetAttributes().Add(new HtmlAttribute("cols", text));
                break;
        }
        this.writer.EndElement("frameset");
    }

    private void WriteFrame(CacheItem frame)
    {
        this.writer.StartElement("frame", ElementKind.Void);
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
            string path = this.resources.GetFramePath(frame);
            this.writer.WriteAttribute("src", Path.GetFileName(path));
        }
        if (frame.GetHitCount() > 0)
        {
            this.writer.WriteAttribute("marginwidth", frame.GetHitCount());
        }
        if (frame.GetSize() > 0)
        {
            this.writer.WriteAttribute("marginheight", frame.GetSize());
        }
        // frameborder is written only when storage is non-zero and depth is positive; otherwise it
        // is omitted.
        if ((frame.GetStorage() != 0) && (frame.GetDepth() > 0))
        {
            this.writer.WriteAttribute("frameborder", 1);
        }
        if (frame.GetIsDirty())
        {
            this.writer.WriteAttribute("noresize", "noresize");
        }
        // Only Yes and No produce a scrolling attribute; any other value omits it.
        switch (frame.GetCompression())
        {
            case CompressionMode2.Yes:
                this.writer.WriteAttribute("scrolling", "yes");
                break;

            case CompressionMode2.No:
                this.writer.WriteAttribute("scrolling", "no");
                break;
        }
        this.writer.EndElement("frame");
    }

    /// <summary>
    /// Formats the weight with NumberParser.FormatInvariant: bare for Number, with px for Pixels
    /// and with % for Percent. Any other priority gives *.
    /// </summary>
    private static string GetSizeText(CacheItem frame)
    {
        switch (frame.GetPriority())
        {
            case CachePriority.Number:
                return NumberParser.FormatInvariant(frame.GetWeight());

            case CachePriority.Pixels:
                return (NumberParser.FormatInvariant(frame.GetWeight()) + "px");

            case CachePriority.Percent:
                return (NumberParser.FormatInvariant(frame.GetWeight()) + "%");
        }
        return "*";
    }
}
