/*
 * Attribute that exports a property as a series of fixed-width character columns: GetWriter wraps
 * one CharacterFieldWriter in an ArrayWriter, passing the naming variable and the bounds 1 and the
 * array length.
 */
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes;
using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.ComplexExporters
{
    /// <summary>
    /// Is used to tell a complex format writer to write some CharacterTypeExportAttributes as an array of names when putting data
    /// </summary>
    public class ExportAsCharacterColumnArrayAttribute : ExportToDBFAttributeBase
    {
        private byte _fieldSize;
        private byte _arrayLength;
        private string _namingVariableName;

        /// <summary>
        /// Becomes the element writer's column name, so in the header it goes through
        /// NamingParameters.ParseName before being upper-cased and cut to 10 characters.
        /// </summary>
        private string _columnNameFormat;

        public ExportAsCharacterColumnArrayAttribute(string columnNameFormat, string variableName, byte arrayLength, byte fieldSize)
        {
            _columnNameFormat = columnNameFormat;
            _arrayLength = arrayLength;
            _fieldSize = fieldSize;
            _namingVariableName = variableName;
        }

        public override IWriter GetWriter()
        {
            // Truncation is always on here, so text longer than fieldSize is cut rather than
            // throwing, unlike the single-column attribute's two-argument default.
            return new ArrayWriter(_namingVariableName, 1, _arrayLength, new CharacterFieldWriter(_columnNameFormat, _fieldSize, true));
        }
    }
}
