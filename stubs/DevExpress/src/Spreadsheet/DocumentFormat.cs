// Stands in for MKS.Spreadsheet.DocumentFormat (the renamed DevExpress spreadsheet file formats): the formats
// 051 picks from a file's extension.
namespace MKS.Spreadsheet;

public enum DocumentFormat
{
    Xlsx,
    Xls,
    Xlt,
    Xltx,
    Ods
}
