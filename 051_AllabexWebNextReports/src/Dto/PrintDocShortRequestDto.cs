/*
 * Request fields for printing one object by code and link, with options for format, template
 * choice, income documents and polling.
 */
namespace Allabex.WebNext.Reports.Dto
{
    public class PrintDocShortRequestDto
    {
        public string objCode { get; set; }
        public string link { get; set; }
        public string format { get; set; }
        public bool printIncomeDocs { get; set; }
        public bool chooseTemplate { get; set; }
        public int? linkTemplate { get; set; }
        public bool polling { get; set; }
    }
}
