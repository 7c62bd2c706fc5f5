/*
 * Result of saving a spreadsheet: the HTML result, a message, the documents to be signed, the
 * storage path and the name.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    public class SpreadsheetSaveResultDto
    {
        public HtmlResult HtmlResult { get; set; }
        public string Message { get; set; }
        public List<DocumentsForSignDto> DocumentsForSign { get; set; }
        public string FileStoragePath { get; set; }
        public string Name { get; set; }
    }
}
