// Stands in for MKS.Office.DocumentUnit (the renamed DevExpress measurement units of documents).
namespace MKS.Office;

public enum DocumentUnit
{
    Document,
    Inch,
    Millimeter,
    Centimeter,
    Point
}
