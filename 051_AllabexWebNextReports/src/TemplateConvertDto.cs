/*
 * Groups the pieces of a converted template: a ReportFormatViewer, six object lists and nested
 * descriptions. TemplateShablonDto carries it in its TemplateConvert property.
 */
using Allabex.Reports.DomainObjects.ReportGenerator;using System.Collections.Generic;using System;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TemplateConvertDto
    {
        public ReportFormatViewer ReportFormatViewer { get; set; }
        /// <summary>
        /// The lists are typed as object, so serializers and consumers must cope with whatever
        /// runtime types the producer puts in.
        /// </summary>
        public List<object> TemplateSortListElements { get; set; }
        public List<object> TemplateGroupCodes { get; set; }
        public List<object> TemplateGroupElements { get; set; }
        public List<object> TemplateHeaderElements { get; set; }
        public List<object> ReportFormars { get; set; }
        public List<object> Viewers { get; set; }

        /// <summary>
        /// Three-level map: a lookup takes three string keys in turn before reaching a string
        /// value.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> Descriptions { get; set; }
    }
}
