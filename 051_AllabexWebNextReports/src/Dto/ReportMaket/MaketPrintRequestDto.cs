/*
 * Request with an object code, an integer variant link and a list of widget parameters for the
 * content.
 */
using Allabex.Core.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class MaketPrintRequestDto
    {
        public string objCode { get; set; }
        public int varLink { get; set; }
        public List<WidgetParams> contentParams { get; set; }

    }
}
