// Stands in for MKS.Spreadsheet.Workbook (the renamed DevExpress spreadsheet document): a workbook kept in
// memory on ClosedXML, loaded from and saved to real XLSX files.
using ClosedXML.Excel;

namespace MKS.Spreadsheet;

public class Workbook : IDisposable
{
    private XLWorkbook m_book = new();

    /// <summary>
    /// Reads the workbook from an XLSX file, replacing what the workbook held.
    /// </summary>
    public bool LoadDocument(string fileName)
    {
        m_book.Dispose();
        m_book = new XLWorkbook(fileName);
        return true;
    }

    /// <summary>
    /// Writes the workbook to an XLSX file.
    /// </summary>
    public void SaveDocument(string fileName)
    {
        if (m_book.Worksheets.Count == 0)
            m_book.AddWorksheet("Sheet1");
        m_book.SaveAs(fileName);
    }

    public void Dispose() => m_book.Dispose();
}
