/*
 * Attribute that exports a property as a series of numeric columns: GetWriter wraps one
 * NumericFieldWriter, sharing width and decimal places across elements, in an ArrayWriter given
 * the bounds 1 and the array length.
 */
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes;
using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;
using Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.ComplexExporters
{
    /// <summary>
    /// Is used to tell a complex format writer to write some NumericTypeExportAttributes as an array of names when putting data
    /// </summary>
    public class ExportAsNumericArrayAttribute : ExportToDBFAttributeBase
    {
        private string _columnNameFormat;
        private string _namingVariableName;
        /// <summary>
        /// Width counts sign, integer digits, the dot and the decimals: with width 7 and 2 decimal
        /// places, 123.456 becomes " 123.45" (extra decimals dropped, not rounded), and a value
        /// needing more than 7 characters throws ApplicationException.
        /// </summary>
        private byte _fieldSize;
        private byte _decimalPlaces;
        private byte _arrayLength;

        public ExportAsNumericArrayAttribute(string columnNameFormat, string variableName, byte arrayLength, byte fieldSize, byte decimalPlaces)
        {
            _columnNameFormat = columnNameFormat;
            _arrayLength = arrayLength;
            _fieldSize = fieldSize;
            _decimalPlaces = decimalPlaces;
            _namingVariableName = variableName;
        }

        public override IWriter GetWriter()
        {
            return new ArrayWriter(_namingVariableName, 1, _arrayLength, new NumericFieldWriter(_columnNameFormat, _fieldSize, _decimalPlaces));
        }
    }
}
