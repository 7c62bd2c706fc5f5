/*
 * Template response that extends the inherited Outcome with file name, page, type and a nested
 * TemplateConvertDto. Error is a public field, unlike the other members, which are properties.
 */
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using System.Text;using System.Collections.Generic;using System;using System.Linq;using System.Threading.Tasks;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TemplateShablonDto : DataTemplateDto
    {
        public string Error;
        public string FileName { get; set; }
        public string Page { get; set; }
        public string Type { get; set; }

        public TemplateConvertDto TemplateConvert { get; set; }
    }

}
