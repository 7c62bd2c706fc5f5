/*
 * Bundles data for converting a template: the format viewer, and untyped element lists for
 * sorting, grouping, headers, formats and viewers. It also holds descriptions nested three
 * dictionary levels deep, keyed by strings.
 */
using System.Collections.Generic;
using Allabex.Reports.DomainObjects.ReportGenerator;

namespace Allabex.WebNext.Reports.Dto
{
    public class TemplateConvertDto
    {
        public ReportFormatViewer ReportFormatViewer { get; set; }

        public List<object> TemplateSortListElements { get; set; }

        public List<object> TemplateGroupCodes { get; set; }
        public List<object> TemplateGroupElements { get; set; }

        public List<object> TemplateHeaderElements { get; set; }

        public List<object> ReportFormars { get; set; }

        public List<object> Viewers { get; set; }

        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> Descriptions { get; set; }
    }
}
