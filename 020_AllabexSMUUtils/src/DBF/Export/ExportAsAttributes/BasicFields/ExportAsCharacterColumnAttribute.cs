using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.BasicFields
{
    public class ExportAsCharacterColumnAttribute : ExportAsColumnAttributeBase
    {
        private byte _totalLength;
        private bool _truncateIfLonger;

        /// <summary>
        /// Constructs a new instance of CharacterTypeExportAttribute that tells another instance what to look for in the class it is applied to.
        /// </summary>
        /// <param name="columnName">Name of the column that is to be written, expands to no more than 10 symbols</param>
        /// <param name="totalSize">Maximum length of the resulting output. If the source value is longer and truncate isn't allowed, an exception is thrown.</param>
        /// <param name="truncateIfLonger">If set to true, any CharacterTypeExportAttribute values longer than <paramref name="totalSize"/> are truncated, set to false, an exception is thrown</param>
         /// 
         ///<example>
         /// If false, with a total size of 2:
         ///writing "012" throws {ApplicationException}
         /// If true, with a total size of 2:
         ///writing "012" writes "01"
         ///</example>
        public ExportAsCharacterColumnAttribute(string columnName, byte totalSize, bool truncateIfLonger) : base(columnName)
        {
            _totalLength = totalSize;
            _truncateIfLonger = truncateIfLonger;
        }

        /// <summary>
        /// Without the flag, overlong values throw instead of being truncated.
        /// </summary>
        public ExportAsCharacterColumnAttribute(string columnName, byte totalSize) : this(columnName, totalSize, false) { }

        public override IWriter GetWriter()
        {
            return new CharacterFieldWriter(ColumnName, _totalLength, _truncateIfLonger);
        }
    }
}
