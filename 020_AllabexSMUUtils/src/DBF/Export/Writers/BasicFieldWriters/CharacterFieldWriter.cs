using System;

namespace Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters
{
    public class CharacterFieldWriter : FieldWriterBase
    {
        private bool _truncateIfLonger;

        public CharacterFieldWriter(string columnName, byte totalLength, bool truncateIfLonger)
            : base(columnName, 'C', totalLength, 0)
        {
            _truncateIfLonger = truncateIfLonger;
        }

        /// <param name="value">A String or something convertible to an invariant format String</param>
        /// <exception cref="ApplicationException">The length of the given value is greater than that of the set length and <see cref="_truncateIfLonger"/> is set to False</exception>
        protected override string FormatValueAsString(object value)
        {
            // Trailing spaces are dropped before the length check, so padded source values only
            // fail if their real content is too long.
            string val = value.ToString().TrimEnd();

            if (val.Length > TotalSize)
            {
                if (_truncateIfLonger)
                {
                    // For example, with width 2 and truncation on, "012" is written as "01".
                    val = val.Substring(0, TotalSize);
                }
                else
                {
                    throw new ApplicationException("Value " + val + " requires a " + val.Length + " length column and could not be written in the <" + ColumnName + "> column that has only " + TotalSize + " characters total capacity");
                }
            }

            // Values are left-aligned and space-padded to the full width, so every record has the
            // same fixed length.
            val = val.PadRight(TotalSize, ' ');

            return val;
        }
    }
}
