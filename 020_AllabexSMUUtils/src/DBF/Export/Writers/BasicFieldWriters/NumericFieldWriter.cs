using System;
using System.Globalization;

namespace Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters
{
    /// <summary>
    /// Handles number values with a fixed number of fraction points.
    /// </summary>
    public class NumericFieldWriter : FieldWriterBase
    {
        public NumericFieldWriter(string columnName, byte totalLength, byte decimalPlaces) : base(columnName, 'N', totalLength, decimalPlaces)
        {
        }

        /// <summary>
        /// Trims the value to the specified length if no extension otherwise
        /// </summary>
        /// <param name="value">A numeric value convertible to an Invariant format <see cref="String"/></param>
        /// <exception cref="ApplicationException">The value is bigger than the admissible length</exception>
        protected override string FormatValueAsString(object value)
        {
            // Parsing uses the current culture, so a value whose ToString is written for a
            // different decimal separator can fail or be misread.
            decimal putValue = decimal.Parse(value.ToString());

            string retVal = decimal.Truncate(putValue).ToString(CultureInfo.InvariantCulture).Trim();

            if (DecimalPlaces > 0)
            {
                // A value like -0.5 has integer part 0, which would print as "0", so the minus
                // sign is added back here.
                if (putValue < 0 && decimal.Truncate(putValue) == 0)
                {
                    retVal = "-" + retVal;
                }

                // For example, with 3 decimal places 15.00155 becomes "15.001"; the digits are cut
                // off, not rounded.
                retVal += "." + GetDecimalsString(putValue); // a fallback to the numeric value's decimalsString adds trailing zeroes as necessary
            }

            // Overlong numbers always throw; unlike character columns, they are never truncated.
            if (retVal.Length > TotalSize)
            {
                throw new ApplicationException("Value " + retVal + " requires a " + retVal.Length + " length column and could not be written in the <" + ColumnName + "> column that has only " + TotalSize + " characters total capacity");
            }

            // Numbers are right-aligned, padded with spaces on the left.
            retVal = retVal.PadLeft(TotalSize, ' ');

            return retVal;
        }

        /// <summary>
        /// Formats the decimal portion of passed value.
        /// </summary>
        /// <param name="value">A Decimal value that ought to be listed after the integer part</param>
        /// <returns>An assigned number of the Decimal <paramref name="value"/>'s symbols after the dot, without the dot</returns>
        /// 
        ///<example>
        ///Given 3 decimal places:
        ///input: 15.00155
        ///expected output: 001
        ///</example>
        private string GetDecimalsString(Decimal value)
        {
            // Every digit of the fraction is written (decimal has at most 28), so the cut below
            // drops digits instead of rounding up to "1.000". In the culture-dependent result the
            // separator is removed just below.
            var pattern = ".".PadRight(1 + DecimalPlaces, '0').PadRight(29, '#');
            if (value < 0) value *= -1;
            var retVal = (value - Decimal.Truncate(value)).ToString(pattern);

            retVal = retVal.Replace(".", "").Replace(",", "");

            if (retVal.Length > DecimalPlaces)
            {
                retVal = retVal.Substring(0, DecimalPlaces);
            }

            retVal = retVal.PadRight(DecimalPlaces, '0'); // pad the original value with zeroes if the value is too small

            return retVal;
        }
    }
}
