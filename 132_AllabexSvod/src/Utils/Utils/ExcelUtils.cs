using System.Data;
using System.Diagnostics;
using System.IO.Compression;
using ClosedXML.Excel;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Spreadsheets (xlsx) made of tables.
    /// </summary>
    public static class ExcelUtils
    {
        /// <summary>
        /// Writes the columns of <paramref name="headers"/> (column code: header text, in their
        /// order) of the rows of <paramref name="data"/> to an xlsx file in the temp folder, named
        /// <paramref name="fileName"/> (a random name when empty), packed into a zip when
        /// <paramref name="inArchive"/> is set, and opened with the shell when <paramref name="open"/>
        /// is set. Gives the path of the file.
        /// </summary>
        public static Task<string> CreateXlsxFileAsync(Dictionary<string, string> headers, DataTable data, bool inArchive, string fileName, bool open,
            CancellationToken cancellationToken = default)
        {
            var name = string.IsNullOrEmpty(fileName) ? Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) : fileName;
            var file = Path.Combine(Path.GetTempPath(), name + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Лист1");
                var column = 1;
                foreach (var header in headers)
                {
                    sheet.Cell(1, column).Value = header.Value;
                    var row = 2;
                    foreach (DataRow dataRow in data.Rows)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        sheet.Cell(row++, column).Value = XLCellValue.FromObject(dataRow[header.Key] is DBNull ? null : dataRow[header.Key]);
                    }
                    column++;
                }
                workbook.SaveAs(file);
            }

            if (inArchive)
            {
                var archive = Path.ChangeExtension(file, ".zip");
                File.Delete(archive);
                using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
                File.Delete(file);
                file = archive;
            }

            if (open)
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
            return Task.FromResult(file);
        }
    }
}
