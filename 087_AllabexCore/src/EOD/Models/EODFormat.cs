namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// The exchange format of a document and its template.
    /// </summary>
    public class EODFormat
    {
        public EODFormat()
        {
            Template = new EODFormatTemplate();
        }

        public string FormatId { get; set; }

        public EODFormatTemplate Template { get; set; }
    }
}
