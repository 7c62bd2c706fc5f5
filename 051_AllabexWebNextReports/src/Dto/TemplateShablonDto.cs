/*
 * Extends the template outcome result with an error text field, a file name, a page, a type and
 * the template conversion data.
 */
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Error;
using Allabex.Reports.DomainObjects;
using MKS.Spreadsheet;

namespace Allabex.WebNext.Reports.Dto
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
