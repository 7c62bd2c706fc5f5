/*
 * Request data for exporting a report list. Through ISanitizable, it lets an HTML sanitizer
 * rewrite the report variant's name before use.
 */
using Allabex.Core.WebNext.ModelBinders.Sanitizing;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.Data.Extensions;
using Allabex.Core.Data.Sanitizer;

namespace Allabex.WebNext.Reports.Dto.ReportMaket;

public class MaketListExportRequestDto : ISanitizable
{
    public ReportObjectUser report { get; set; }
    public string printMode { get; set; }

    /// <summary>
    /// Only the variant name is sanitized. Both report and report.Variant must be non-null, or a
    /// NullReferenceException is thrown.
    /// </summary>
    public void Sanitize(IHtmlSanitizer sanitizer)
    {
        var (name, isModified) = sanitizer.SanitizeString(report.Variant.Name);
        // The name is written back only when the sanitizer reports that it changed it.
        if (isModified)
        {
            report.Variant.Name = name;
        }
    }
}
