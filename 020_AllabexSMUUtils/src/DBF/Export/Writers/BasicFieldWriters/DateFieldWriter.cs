/*
 * Writes DateTime values as eight-character yyyyMMdd date fields; any other non-null value fails
 * the cast, and null becomes eight spaces in the base writer.
 */
using System;
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes;

namespace Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters
{
    public class DateFieldWriter : FieldWriterBase
    {
        public DateFieldWriter(string columnName)
            : base(columnName, 'D', 8, 0)
        {
        }

        protected override string FormatValueAsString(object value)
        {
            return ((DateTime)value).ToString("yyyyMMdd");
        }
    }
}
