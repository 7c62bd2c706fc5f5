// Stands in for MKS.XtraPrinting.PdfExportOptions (the renamed DevExpress PDF export settings); the stand-in's
// text PDF takes them and keeps no pictures to convert.
namespace MKS.XtraPrinting;

public class PdfExportOptions
{
    public bool ShowPrintDialogOnOpen { get; set; }

    public bool ConvertImagesToJpeg { get; set; }
}
