/*
 * Request bundling a menu element, a report task and a book id; polling stays false unless sent.
 */
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class MaketPrintSystemFieldRequestDto
    {
        public MenuItemElementDto element { get; set; }
        public ReportTask task { get; set; }
        public string bookId { get; set; }
        public bool polling { get; set; } = false;

    }
}
