/*
 * Exports DataRows to dBase, with the column layout taken from the specification table given to
 * the constructor. Both overrides replace what the base class reads: Rows is this class's own
 * list, and ContentWriter lazily builds a DataRowWriter for that table.
 */
using Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters;
using System.Collections.Generic;
using System.Data;

namespace Allabex.SMU.Utils.DBF.Export
{
    public class DBFExporterDataRow : DBFExporter<DataRow>
    {
        private DataTable _specificationTable;
        public override List<DataRow> Rows { get; } = new List<DataRow>();

        public DBFExporterDataRow(DataTable specificationTable)
        {
            _specificationTable = specificationTable;
        }
        private DataRowWriter _contentWriter;

        protected override Writers.IWriter ContentWriter
        {
            get
            {
                _contentWriter = _contentWriter ?? new DataRowWriter(_specificationTable);
                return _contentWriter;
            }
        }
    }
}
