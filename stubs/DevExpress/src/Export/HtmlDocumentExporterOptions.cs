// Stands in for the renamed DevExpress spreadsheet's HTML export settings: the sheet to write and its
// encoding (styles are written inline, pictures are not written).
namespace MKS.XtraSpreadsheet.Export
{
    public class HtmlDocumentExporterOptions
    {
        public MKS.XtraSpreadsheet.Export.Html.CssPropertiesExportType CssPropertiesExportType { get; set; }

        public System.Text.Encoding Encoding { get; set; }

        public bool EmbedImages { get; set; }

        public int SheetIndex { get; set; }
    }
}

namespace MKS.XtraSpreadsheet.Export.Html
{
    public enum CssPropertiesExportType
    {
        Style,
        Link
    }
}
