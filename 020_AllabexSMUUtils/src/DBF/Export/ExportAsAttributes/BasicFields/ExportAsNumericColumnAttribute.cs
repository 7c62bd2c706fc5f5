using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.BasicFields
{
    public class ExportAsNumericColumnAttribute : ExportAsColumnAttributeBase
    {
        private byte _totalLength;
        private byte _decimalPlaces;

        /// <summary>
        /// Constructs a new instance of NumericTypeExportAttribute that tells another instance what to look for in the class it is applied to.
        /// </summary>
        /// <param name="columnName">Name of the column that is to be written, expands to no more than 10 symbols</param>
        /// <param name="totalSize">Maximum length of the resulting value. If value is longer, an exception is thrown</param>
        /// <param name="decimalPlaces">Count of digits after the coma. If there are more symbols they are discarded without alert</param>
        public ExportAsNumericColumnAttribute(string columnName, byte totalSize, byte decimalPlaces) : base(columnName)
        {
            _totalLength = totalSize;
            _decimalPlaces = decimalPlaces;
        }

        public override IWriter GetWriter()
        {
            return new NumericFieldWriter(ColumnName, _totalLength, _decimalPlaces);
        }
    }
}
