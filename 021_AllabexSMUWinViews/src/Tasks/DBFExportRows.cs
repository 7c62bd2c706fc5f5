/*
 * Exports the rows of one document data table to a DBF file whose layout comes from a
 * specification table, then optionally stores the written path back into the document data.
 */
using System.IO;
using System.Linq;
using System.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.SMU.DomainModels.Extensions;
using Allabex.SMU.Utils.DBF.Export;

namespace Allabex.SMU.WinViews.Tasks
{
    /// <summary>
    /// Макрос для выгрузки таблицы в DBF. Таблица подготавливается с помощью маппинга (спецификации таблицы).
    /// </summary>
    public static class DBFExportRows
    {
        [DumbMacro]
        [Task("SMU.DBF.ExportRows")]
        public static void Execute(MacroSequence macro)
        {
            var specTableCode = macro.TryGetStringArgument("X_SPECIFICATIONTABLE");
            var dataTableCode = macro.TryGetStringArgument("X_DATATABLE");

            var fileNameFld = macro.TryGetStringArgument("X_FILENF");
            var fileDirValue = macro.TryGetStringArgument("X_FILEDIR");
            var fileName = macro.TryGetStringArgument("X_FILEN");
            var fileExt = macro.TryGetStringArgument("X_FILEEXT");

            var saveToProp = macro.TryGetStringArgument("X_FULLPATHSAVETO");

            var langId = macro.TryGetStringArgument("X_LANGID");

            macro.ClearMacroArguments();

            // When X_FILENF is set it is the whole path; otherwise directory, name and extension
            // are joined, so "exports", "rows" and ".dbf" give exports\rows.dbf resolved against
            // the current directory. The extension is appended as it stands and needs its own dot.
            var fullName = string.IsNullOrEmpty(fileNameFld)
                ? Path.GetFullPath(Path.Combine(fileDirValue, fileName + fileExt))
                : Path.GetFullPath(fileNameFld);

            var docEditInfo = macro.DocumentOutcomeInfo;

            var docDataSet = docEditInfo.Data();
            // With no data nothing is exported, although the path has already been built above.
            if (docDataSet == null)
                return;

            DataTable specTable = docDataSet.Tables[MacroUtils.GetTableIndex(specTableCode, docDataSet)];
            DataTable dataTable = docDataSet.Tables[MacroUtils.GetTableIndex(dataTableCode, docDataSet)];

            DBFExporterDataRow dbfExporter = new DBFExporterDataRow(specTable);
            dbfExporter.Rows.AddRange(dataTable.Rows.Cast<DataRow>());
            // A language id that does not parse as a byte from 0 to 255 keeps the exporter's
            // default.
            dbfExporter.Header.LangId = byte.TryParse(langId, out var comparisonLangValue)
                ? comparisonLangValue
                : dbfExporter.Header.LangId;
            dbfExporter.ExportToFile(fullName);

            if (!string.IsNullOrEmpty(saveToProp))
            {
                // The full path is written to row 0 of the cell named by X_FULLPATHSAVETO.
                docDataSet.SetCellValue(saveToProp, 0, fullName);
            }
        }
    }
}
