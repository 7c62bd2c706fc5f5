/*
 * Marks a property for export as a one-character DBF logical column; GetWriter builds a new
 * LogicalFieldWriter for the stored column name.
 */
using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.BasicFields
{
    public class ExportAsLogicalColumnAttribute : ExportAsColumnAttributeBase
    {
        public ExportAsLogicalColumnAttribute(string columnName) : base(columnName)
        {
        }

        public override IWriter GetWriter()
        {
            return new LogicalFieldWriter(ColumnName);
        }
    }
}
