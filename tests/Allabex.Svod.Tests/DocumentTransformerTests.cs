/*
 * Exercises the document transformation elements directly and in memory. Each test builds a
 * DataSet and any dictionary tables, wraps them in an SvodEODDocument, loads one element from a
 * small XML template and runs it in a chosen direction. The element runs on the whole document or
 * on a single row. The transposition tests take a form block table into ROWS and CELLS and back.
 * The others check dictionary lookup, dictionary update, code groups and cell typing. Failures
 * show up either as thrown exceptions or as entries in the TransformStatus handed to the element.
 */
using System.Data;
using System.Xml.Linq;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Svod.DomainObjects.EOD;
using Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class DocumentTransformerTests
    {
        /// <summary>
        /// Namespace of the transform template elements, such as mf-transposition, dictionary and
        /// cell.
        /// </summary>
        static readonly XNamespace T = "urn:allabex:svod:eod:transform";
        static readonly XNamespace Xs = "http://www.w3.org/2001/XMLSchema";

        static TransformXContainer Load(XElement template)
        {
            // The assembly holding the transform elements is registered before every load, so each
            // test can call Load without a separate setup step.
            TransformXContainer.Register(typeof(X_Transposition).Assembly);
            return TransformXContainer.Load(template);
        }

        /// <summary>
        /// Builds a form with one GROUP row (LINK 1) and a block table ТБ_01 tied to it through
        /// LINK_UP. The table holds one row: code 010, C1 = 12.5, C2 = "x". The attached schema
        /// declares ТБ_01 with only C1 listed.
        /// </summary>
        static SvodEODDocument FormDocument()
        {
            var ds = new DataSet();
            var group = ds.Tables.Add("GROUP");
            group.Columns.Add("LINK", typeof(int));
            group.Rows.Add(1);
            var tb = ds.Tables.Add("ТБ_01");
            tb.Columns.Add("LINK_UP", typeof(int));
            tb.Columns.Add("CODE", typeof(string));
            tb.Columns.Add("C1", typeof(decimal));
            tb.Columns.Add("C2", typeof(string));
            ds.Relations.Add(group.Columns["LINK"], tb.Columns["LINK_UP"]);
            tb.Rows.Add(1, "010", 12.5m, "x");
            var doc = new SvodEODDocument { Data = ds };
            doc.Format.Template.Xsd = new XDocument(new XElement(Xs + "schema",
                new XElement(Xs + "element", new XAttribute("name", "ТБ_01"), new XElement(Xs + "complexType",
                    new XElement(Xs + "sequence", new XElement(Xs + "element", new XAttribute("name", "C1")))))));
            return doc;
        }

        [Fact]
        public void Transposition_ImportJoinsBlockTablesIntoRowsAndCells_ExportSplitsThemBack()
        {
            var doc = FormDocument();
            // The direction attribute decides which pass an element performs, as the export check
            // below shows.
            var import = (X_Transposition)Load(new XElement(T + "mf-transposition", new XAttribute("direction", "import")));
            import.Process(doc, TransformDirection.Import, new TransformStatus());

            // After import the block table is gone, and its content lives in ROWS and CELLS.
            Assert.False(doc.Data.Tables.Contains("ТБ_01"));
            var row = doc.Data.Tables["ROWS"].Rows.Cast<DataRow>().Single();
            Assert.Equal("010", row["CODE"]);
            Assert.Equal(1, row["TB_ORDER"]);
            // Ordered by ORDER, the first cell carries C1 in the numeric VALUE column and the
            // second carries C2 in STRING.
            var cells = doc.Data.Tables["CELLS"].Rows.Cast<DataRow>().OrderBy(r => r["ORDER"]).ToList();
            Assert.Equal(12.5m, cells[0]["VALUE"]);
            Assert.Equal("x", cells[1]["STRING"]);

            doc.Data.Tables["CELLS"].Columns.Add("GUID_DICTION_ROW", typeof(Guid));
            var export = (X_Transposition)Load(new XElement(T + "mf-transposition", new XAttribute("direction", "export")));
            import.Process(doc, TransformDirection.Export, new TransformStatus());
            Assert.False(doc.Data.Tables.Contains("ТБ_01"));
            // Only the export-direction element rebuilds ТБ_01, restoring the code and both
            // values.
            export.Process(doc, TransformDirection.Export, new TransformStatus());
            var back = doc.Data.Tables["ТБ_01"].Rows.Cast<DataRow>().Single();
            Assert.Equal("010", back["CODE"]);
            Assert.Equal(12.5m, back["C1"]);
            Assert.Equal("x", back["C2"]);
        }

        [Fact]
        public void Transposition_KeepsTheSidewallColumnsOneToFifteenThroughImportAndExport()
        {
            var doc = FormDocument();
            // SW_COL15, the top of the sidewall range named by the test, gets text that must reach
            // ROWS and return to ТБ_01.
            doc.Data.Tables["ТБ_01"].Columns.Add("SW_COL15", typeof(string));
            doc.Data.Tables["ТБ_01"].Rows[0]["SW_COL15"] = "Итого";
            ((X_Transposition)Load(new XElement(T + "mf-transposition", new XAttribute("direction", "import")))).Process(doc, TransformDirection.Import, new TransformStatus());
            Assert.Equal("Итого", doc.Data.Tables["ROWS"].Rows[0]["SW_COL15"]);

            doc.Data.Tables["CELLS"].Columns.Add("GUID_DICTION_ROW", typeof(Guid));
            ((X_Transposition)Load(new XElement(T + "mf-transposition", new XAttribute("direction", "export")))).Process(doc, TransformDirection.Export, new TransformStatus());
            Assert.Equal("Итого", doc.Data.Tables["ТБ_01"].Rows[0]["SW_COL15"]);
        }

        [Fact]
        public void Transposition_WithoutDirection_IsRejectedAtLoad()
        {
            // Assert.Throws matches the exact type, so the load must fail with a plain Exception
            // when direction is absent.
            Assert.Throws<Exception>(() => Load(new XElement(T + "mf-transposition")));
        }

        [Fact]
        public void Dictionary_MapsClosedCodeToOpenCodeWithinFilter_AndReportsAMissingEntry()
        {
            var ds = new DataSet();
            var data = ds.Tables.Add("DATA");
            data.Columns.Add("F", typeof(string));
            data.Columns.Add("R", typeof(string));
            data.Rows.Add("7", "A");
            data.Rows.Add("7", "B");
            // ORG maps the closed code LINK 7 to the open code 0701, but only for REGION A.
            var dict = new DataTable("ORG");
            dict.Columns.Add("CODE", typeof(string));
            dict.Columns.Add("LINK", typeof(string));
            dict.Columns.Add("REGION", typeof(string));
            dict.Rows.Add("0701", "7", "A");
            new SvodEODDocument { Data = ds, Dictionaries = new List<DataTable> { dict } };

            // The element reads F as the closed code and, through the filter, compares the
            // dictionary's REGION with the row's R.
            var x = (X_Dict)Load(new XElement(T + "dictionary", new XAttribute("name", "ORG"), new XAttribute("open-code", "CODE"),
                new XAttribute("close-code", "LINK"), new XAttribute("field", "F"),
                new XElement(T + "dictionary.filter", new XAttribute("name", "REGION"), new XAttribute("field", "R"))));

            // Row 0 has F = 7 and R = A, which matches the single dictionary row, so 0701 comes
            // back. Row 1 has R = B, nothing matches, and the lookup throws.
            Assert.Equal(new object[] { "0701" }, x.GetValue(data.Rows[0], new TransformStatus()));
            Assert.Throws<Exception>(() => x.GetValue(data.Rows[1], new TransformStatus()));
        }

        [Fact]
        public void UpdateDictionary_ARowWithoutAFilterValueOverwritesNoDictionaryRow()
        {
            var ds = new DataSet();
            var data = ds.Tables.Add("DATA");
            data.Columns.Add("N", typeof(string));
            data.Columns.Add("R", typeof(string));
            data.Rows.Add("Новое", DBNull.Value);
            var dict = new DataTable("ORG");
            dict.Columns.Add("NAME", typeof(string));
            dict.Columns.Add("REGION", typeof(string));
            dict.Rows.Add("Первая", "A");
            dict.Rows.Add("Вторая", "B");
            new SvodEODDocument { Data = ds, Dictionaries = new List<DataTable> { dict } };

            var x = (X_UpdateDictionary)Load(new XElement(T + "update-dictionary", new XAttribute("name", "ORG"), new XAttribute("dict-field", "NAME"),
                new XAttribute("field", "N"), new XElement(T + "dictionary.filter", new XAttribute("name", "REGION"), new XAttribute("field", "R"))));
            // Both names must stay unchanged, because a DBNull filter value matches neither region
            // A nor B, so Новое is written nowhere.
            x.Process(data.Rows[0], TransformDirection.NativeToSrc, new TransformStatus());

            Assert.Equal(new object[] { "Первая", "Вторая" }, dict.Rows.Cast<DataRow>().Select(r => r["NAME"]).ToArray());
        }

        [Fact]
        public void CodeGroup_ACodeImportedIntoAKeyedDictionaryExportsBackWithItsSidewallText()
        {
            var ds = new DataSet();
            var rows = ds.Tables.Add("ROWS");
            rows.Columns.Add("GUID_TABLE", typeof(Guid));
            rows.Columns.Add("CODE", typeof(string));
            rows.Columns.Add("GROUP", typeof(string));
            rows.Columns.Add("GUID_DICTION_ROW_GROUP", typeof(Guid));
            rows.Columns.Add("SW_COL1", typeof(string));
            // TABLE ties the row's table to a sidewall dictionary and leaves the group dictionary
            // DBNull.
            var table = new DataTable("TABLE");
            table.Columns.Add("GUID_TABLE", typeof(Guid));
            table.Columns.Add("GUID_DICTION_SIDEWALL", typeof(Guid));
            table.Columns.Add("GUID_DICTION_GROUP", typeof(Guid));
            var diction = new DataTable("DICTION");
            diction.Columns.Add("GUID_DICTION", typeof(Guid));
            diction.Columns.Add("GUID_DICTION_ROW", typeof(Guid));
            diction.Columns.Add("CODE", typeof(string));
            diction.PrimaryKey = new[] { diction.Columns["GUID_DICTION_ROW"] };
            new SvodEODDocument { Data = ds, Dictionaries = new List<DataTable> { table, diction } };
            Guid guidTable = Guid.NewGuid();
            table.Rows.Add(guidTable, Guid.NewGuid(), DBNull.Value);
            var row = rows.Rows.Add(guidTable, "010", null, null, "Доходы");

            var x = (X_CodeGroup)Load(new XElement(T + "code-group"));
            x.Process(row, TransformDirection.ImportTransform, new TransformStatus());
            // CODE and SW_COL1 are cleared between the passes, so export can restore them only
            // from what import left in other columns or in the dictionaries.
            row["CODE"] = DBNull.Value;
            row["SW_COL1"] = DBNull.Value;
            x.Process(row, TransformDirection.ExportTransform, new TransformStatus());

            Assert.Equal("010", row["CODE"]);
            Assert.Equal("Доходы", row["SW_COL1"]);
        }

        [Fact]
        public void Cell_OnImportReportsACellWithoutAValueOfItsColumnType()
        {
            var ds = new DataSet();
            var cells = ds.Tables.Add("CELLS");
            cells.Columns.Add("GUID_TABLE", typeof(Guid));
            cells.Columns.Add("GUID_COL", typeof(Guid));
            cells.Columns.Add("VALUE", typeof(decimal));
            cells.Columns.Add("STRING", typeof(string));
            var col = new DataTable("COL");
            col.Columns.Add("GUID_TABLE", typeof(Guid));
            col.Columns.Add("GUID_COL", typeof(Guid));
            // The first column, with TYPE_DATA false, needs a VALUE. The second, with TYPE_DATA
            // true, accepts a cell holding only STRING.
            col.Columns.Add("TYPE_DATA", typeof(bool));
            col.Columns.Add("DICTION_RELATION", typeof(bool));
            Guid table = Guid.NewGuid(), numeric = Guid.NewGuid(), text = Guid.NewGuid();
            col.Rows.Add(table, numeric, false, DBNull.Value);
            col.Rows.Add(table, text, true, false);
            new SvodEODDocument { Data = ds, Dictionaries = new List<DataTable> { col } };
            // Both cells lack VALUE. The first holds "12" only as text, which does not satisfy its
            // column.
            cells.Rows.Add(table, numeric, DBNull.Value, "12");
            cells.Rows.Add(table, text, DBNull.Value, "x");

            var x = (X_Cell)Load(new XElement(T + "cell"));
            var status = new TransformStatus();
            foreach (DataRow row in cells.Rows)
                x.Process(row, TransformDirection.ImportTransform, status);

            // Exactly one error, for the first cell, and the text cell is accepted.
            Assert.Same(cells.Rows[0], Assert.Single(status.Errors).Row);
        }
    }
}
