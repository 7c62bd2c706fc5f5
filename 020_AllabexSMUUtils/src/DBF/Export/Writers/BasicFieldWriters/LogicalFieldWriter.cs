/*
 * Writes one-character DBF logical fields as T or F from a boolean cast; a null value becomes a
 * single space through the base writer.
 */
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes;

namespace Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters
{
    public class LogicalFieldWriter : FieldWriterBase
    {
        public LogicalFieldWriter(string columnName)
            : base(columnName, 'L', 1, 0)
        {
        }

        protected override string FormatValueAsString(object value)
        {
            return (bool)value ? "T" : "F";
        }
    }
}
