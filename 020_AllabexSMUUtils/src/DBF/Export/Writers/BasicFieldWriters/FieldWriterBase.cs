using System;
using System.IO;
using System.Text;

namespace Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters
{
    public abstract class FieldWriterBase : IWriter
    {
        public string ColumnName
        {
            get { return _columnName; }
        }

        public char FieldTypeIdentifier
        {
            get { return _fieldTypeIdentifier; }
        }

        public byte TotalSize
        {
            get { return _totalSize; }
        }

        public byte DecimalPlaces
        {
            get { return _decimalPlaces; }
        }

        private string _columnName;
        private char _fieldTypeIdentifier;
        private byte _totalSize;
        private byte _decimalPlaces;
        /// <summary>
        /// Reserved; currently set to 0x0000
        /// As in the dBASE 5 file format specification
        /// </summary>
        private short Reserved1 = (0x0000);
        /// <summary>
        /// Work Area Id, currently set to 0
        /// As in the dBASE 5 file format specification
        /// </summary>
        private byte WorkAreaId = (0x00);
        /// <summary>
        /// Multi-user; currently set to 0x0000
        /// As in the dBASE 5 file format specification
        /// </summary>
        private short MultiUser = (0x0000);
        /// <summary>
        /// SetField; currently set to 0
        /// As in the dBASE 5 file format specification
        /// </summary>
        private byte SetField = (0x00);
        /// <summary>
        /// Reserved; currently set to 0x0000000
        /// As in the dBASE 5 file format specification
        /// </summary>
        private int Reserved2_1 = (0x00000000);
        /// <summary>
        /// Reserved; currently set to 0x0000
        /// As in the dBASE 5 file format specification
        /// </summary>
        private short Reserver2_2 = (0x0000);
        /// <summary>
        /// Reserved; currently set to 0b0
        /// As in the dBASE 5 file format specification
        /// </summary>
        private byte Reserved2_3 = (0b00000000);
        /// <summary>
        /// ProductionMDX; currently set to not-included in index
        /// As in the dBASE 5 file format specification
        /// </summary>
        private byte IncludeInMdx = (0x00);

        /// <summary>
        /// Converts the given <paramref name="value"/> to Invariant <see cref="String"/> representation and trims it according to the characteristics of the field type
        /// </summary>
        /// <param name="value">Value of the current record's column</param>
        /// <returns>The value formatted as Invariant <see cref="String"/>, given the limitations of the field characteristics</returns>
        protected abstract string FormatValueAsString(object value);

        private struct Diacritic
        {
            private char _original;
            private char _replacement;

            public char Original
            {
                get { return _original; }
            }

            public char Replacement
            {
                get { return _replacement; }
            }

            public Diacritic(char original, char replacement)
            {
                this._original = original;
                this._replacement = replacement;
            }
        }

        private Diacritic[] _diacritics = {
            new Diacritic('ş', 's'),
            new Diacritic('Ş', 'S'),
            new Diacritic('ţ', 't'),
            new Diacritic('Ţ', 'T'),
            new Diacritic('ă', 'a'),
            new Diacritic('Ă', 'A'),
            new Diacritic('î', 'i'),
            new Diacritic('Î', 'I'),
            new Diacritic('â', 'a'),
            new Diacritic('â', 'a'),
            new Diacritic('Â', 'A')
        };

        public FieldWriterBase(string columnName, char fieldTypeIdentifier, byte totalSize, byte decimalPlaces)
        {
            _columnName = columnName;
            _fieldTypeIdentifier = fieldTypeIdentifier;
            _totalSize = totalSize;
            _decimalPlaces = decimalPlaces;
        }

        /// <summary>
        /// Writes header chunk, as in the dBASE 5 file format specification
        /// </summary>
        /// <param name="outputStream">The current stream - stream opened for writing on target file </param>
        /// <remarks>ColumnName is expected to consist solely of Latin characters and numbers; names longer than 10 symbols are truncated</remarks>
        public virtual void WriteHeader(Stream outputStream, int offsetInRecord, NamingParameters namingParameters, System.Text.Encoding fileEncoding)
        {
            // The StreamWriter and BinaryWriter are not disposed, since disposing them would close
            // the shared output stream. The name must be flushed before binary writing starts so
            // the two writers' bytes stay in order.
            StreamWriter writer = new StreamWriter(outputStream, fileEncoding);

            // The name occupies 11 bytes only when every character encodes to one byte in
            // fileEncoding.
            writer.Write(GetPreparedFieldName(ColumnName, namingParameters));
            writer.Write(FieldTypeIdentifier);
            writer.Flush();

            BinaryWriter binaryWriter = new BinaryWriter(outputStream, fileEncoding);

            // The offset is written as a 4-byte int.
            binaryWriter.Write(offsetInRecord);
            // Together with the 11-byte name and the type byte, these writes make a 32-byte field
            // descriptor: 11+1+4+1+1+2+1+2+1+4+2+1+1.
            binaryWriter.Write(TotalSize);
            binaryWriter.Write(DecimalPlaces);
            binaryWriter.Write(Reserved1);
            binaryWriter.Write(WorkAreaId);
            binaryWriter.Write(MultiUser);
            binaryWriter.Write(SetField);
            binaryWriter.Write(Reserved2_1);
            binaryWriter.Write(Reserver2_2);
            binaryWriter.Write(Reserved2_3);
            binaryWriter.Write(IncludeInMdx);
        }

        /// <summary>
        /// Writes a record to outputstream. The value is padded according to the characteristics of the column
        /// </summary>
        /// <param name="value">Value of the current record's column</param>
        public virtual void WriteValue(object value, StreamWriter streamWriter)
        {
            // Null becomes spaces of the column width. Accent replacement runs after formatting,
            // so it cannot change a value that already passed the length check.
            string ts = value == null ? GetEmptyString(TotalSize) : ReplaceDiacritics(FormatValueAsString(value));
            streamWriter.Write(ts);
        }

        public string ReplaceDiacritics(string fromString)
        {
            string currentString = fromString;

            foreach (var diacritic in _diacritics)
            {
                currentString = currentString.Replace(diacritic.Original, diacritic.Replacement);
            }

            return currentString;
        }

        public short FieldTotalLength
        {
            get
            {
                // Width is counted in characters. If fileEncoding writes multibyte characters, the
                // record becomes longer than the header declares.
                return TotalSize; // assume that each character is taking up 1 byte in the resulting file - which is not correct, however
            }
        }

        public byte FieldCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Converts the specified name to a 10-Latin-character one suitable for DBF format
        /// </summary>
        /// <param name="formatName"></param>
        /// <returns></returns>
        private string GetPreparedFieldName(string formatName, NamingParameters namingParameters)
        {
            string output = namingParameters.ParseName(formatName);

            // ToUpper uses the current culture.
            output = output.ToUpper().Trim();

            if (output.Length > 10)
            {
                output = output.Substring(0, 10);
            }

            // The name is padded with NUL characters to 11, so a name of 10 or fewer characters
            // always ends with at least one NUL.
            output = output.PadRight(11, '\x0'); // adding missing symbols as a threshold for the next write
            return output;
        }

        protected string GetEmptyString(int length)
        {
            return "".PadRight(length, ' ');
        }
    }
}
