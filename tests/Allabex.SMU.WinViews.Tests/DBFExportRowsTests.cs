/*
 * Runs the SMU.DBF.ExportRows macro step over an in-memory DataSet and checks the header of the
 * .dbf file it writes, as well as the path it stores back into the document. Each test gets its
 * own temp directory, which the constructor creates and Dispose removes with its contents. xUnit
 * calls Dispose after the test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Meta.Views.Objects;
using Allabex.SMU.WinViews.Tasks;
using Xunit;

namespace Allabex.SMU.WinViews.Tests
{
    public class DBFExportRowsTests : IDisposable
    {
        /// <summary>
        /// The name is new for each instance, and xUnit makes a new instance for each test, so
        /// tests never share a directory.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "smu-dbf-" + Guid.NewGuid().ToString("N"));

        public DBFExportRowsTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        // The macro writes the rows of the data table (by number) with the columns of the specification table (by name)
        // to the file, with the language byte given, and puts the file's path into the document's cell.
        [Fact]
        public void ExportRowsWritesTheTableToTheFileAndTellsThePath()
        {
            TaskProvider.RegisterTasks(typeof(DBFExportRows).Assembly);
            var data = new DataSet();
            var spec = data.Tables.Add("SPEC");
            foreach (var column in new[] { "col_code", "col_len", "col_scale", "truncate_val", "col_type" })
                spec.Columns.Add(column);
            // One column spec: NAME, character type C, length 8, no scale and truncate_val 1;
            // "Ivanov Ivan" is longer than 8 characters.
            spec.Rows.Add("NAME", "8", "", "1", "C");
            var rows = data.Tables.Add("DATA");
            rows.Columns.Add("NAME");
            rows.Rows.Add("Ivanov Ivan");
            rows.Rows.Add("Petrov");
            var doc = data.Tables.Add("DOC");
            doc.Columns.Add("PATH");
            doc.Rows.Add();

            // X_DATATABLE 2 picks DATA by its position, and X_FULLPATHSAVETO 3.PATH names table 3
            // (DOC), column PATH.
            var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.DBF.ExportRows", new Dictionary<string, object>
            {
                { "X_SPECIFICATIONTABLE", "SPEC" }, { "X_DATATABLE", "2" }, { "X_FILEDIR", m_dir }, { "X_FILEN", "out" },
                { "X_FILEEXT", ".dbf" }, { "X_FULLPATHSAVETO", "3.PATH" }, { "X_LANGID", "201" }
            }));
            macro.DocumentOutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data } };
            MacroFunctionsManager2.ExecuteNextStep(null, macro);

            var file = Path.Combine(m_dir, "out.dbf");
            var bytes = File.ReadAllBytes(file);
            // Bytes 4 to 7 of a dBASE header hold the record count as a little-endian 32-bit
            // integer: two rows were written, so the value is 2.
            Assert.Equal(2, BitConverter.ToInt32(bytes, 4));
            // Byte 29 of a dBASE header is the language driver byte, where the X_LANGID value 201
            // must land.
            Assert.Equal(201, bytes[29]);
            Assert.Equal(file, doc.Rows[0]["PATH"]);
            // After the step has run, the X_DATATABLE argument is no longer found on the macro.
            Assert.Null(macro.TryGetArgument("X_DATATABLE"));
        }
    }
}
