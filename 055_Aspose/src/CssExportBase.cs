/*
 * Exports a document's CSS rules during HTML saving. ExportCss reads the rules from a style source
 * and lets an optional callback write them to its own stream. It then either hands the rules to
 * the subclass's WriteStyles or, for fragments, records a data-loss warning.
 */
using Aspose.Words;
using Aspose.Words.Saving;
using System.IO;

internal abstract class CssExportBase
{
    private readonly HtmlSaveOptions saveOptions;
    private readonly Document document;
    private readonly bool isFragment;
    private readonly WarningCollector warningCollector;

    [AbstractMarker(true)]
    protected abstract void WriteStyles(string[] cssRules, HtmlWriter writer);
    protected CssExportBase(HtmlSaveOptions saveOptions, Document document, bool isFragment, WarningCollector warningCollector)
    {
        this.saveOptions = saveOptions;
        this.document = document;
        this.isFragment = isFragment;
        this.warningCollector = warningCollector;
    }

    internal void ExportCss(CssStyleSource styleSource, HtmlWriter writer)
    {
        string[] strArray = styleSource.method_5();
        // When there are no rules, nothing is written and the callback is never invoked.
        if (strArray.Length != 0)
        {
            // Without a callback, export always proceeds; with one, its IsExportNeeded value
            // decides.
            bool flag = true;
            if (this.saveOptions.CssSavingCallback != null)
            {
                CssSavingArgs e = new CssSavingArgs(this.document);
                this.saveOptions.CssSavingCallback.CssSaving(e);
                if (e.method_0())
                {
                    CssOutputTarget target = e.method_1();
                    Stream stream = target.method_0();
                    // Rules sent to the callback's stream always use CRLF separators, whatever
                    // PrettyFormat says.
                    string str = this.JoinCssRules(strArray, true);
                    StreamWriter streamWriter = new StreamWriter(stream);
                    streamWriter.Write(str);
                    streamWriter.Flush();
                    target.method_1();
                }
                flag = e.IsExportNeeded;
            }
            if (flag)
            {
                // Fragments get only a warning instead of styles, and no warning is recorded if no
                // collector was supplied.
                if (this.isFragment)
                {
                    if (this.warningCollector != null)
                    {
                        this.warningCollector.method_0(WarningType.DataLoss, "Embedded and external CSS styles aren't available when a document fragment is exported!");
                    }
                }
                else
                {
                    this.WriteStyles(strArray, writer);
                }
            }
        }
    }

    protected string JoinCssRules(string[] cssRules, bool forceLineBreaks)
    {
        // Example: the rules "a{}" and "b{}" join as "a{}\r\nb{}" when line breaks are forced or
        // PrettyFormat is on, and as "a{}b{}" otherwise.
        string separator = (forceLineBreaks || this.GetSaveOptions().PrettyFormat) ? "\r\n" : string.Empty;
        return string.Join(separator, cssRules);
    }

    protected HtmlSaveOptions GetSaveOptions()
    {
        return this.saveOptions;
    }
}
