/*
 * Marks a property for export as a DBF date column; GetWriter builds a new DateFieldWriter, fixed
 * at eight characters, for the stored column name.
 */
using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.BasicFields
{
    public class ExportAsDateColumnAttribute : ExportAsColumnAttributeBase
    {
        public ExportAsDateColumnAttribute(string columnName) : base(columnName)
        {
        }

        public override IWriter GetWriter()
        {
            return new DateFieldWriter(ColumnName);
        }
    }
}
