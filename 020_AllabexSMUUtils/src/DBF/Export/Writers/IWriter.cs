using System.Data;
using System.IO;
using System.Text;

namespace Allabex.SMU.Utils.DBF.Export.Writers
{
    public interface IWriter
    {
        /// <summary>
        /// Some of the wide and complex formats include fields that are supposed to determine their field size by the values the contain. This writer interface is implemented by everything that writes a field of some kind.
        /// It sets the widths of those fields sizes in the complex format writers so that any values of writer's columns to be passed may be put on corresponding lines of the target .DBF file.
        /// </summary>
        void WriteHeader(Stream toStream, int offsetInRecord, NamingParameters namingParameters, Encoding fileEncoding);

        /// <summary>
        /// Puts the columns of the record to the donated output stream 
        /// </summary>
        /// <param name="value">Possible a <see cref="DataRow"/>, e.g. an element of obj.Data.Rows, or another complex type that corresponds to the object the writer is initialized with. A value of null implies that the element on this position is to be replaced by a same-length string of white spaces instead of the assigned value.</param>
        /// <param name="streamWriter">The <see cref="StreamWriter"/> that is a handle to the actual stream of resulting file to be written to.</param>
        void WriteValue(object value, StreamWriter streamWriter);

        /// <summary>
        /// The width in characters of one record's share of this writer; the sums wrap silently if
        /// they overflow.
        /// </summary>
        short FieldTotalLength { get; }

        /// <summary>
        /// The count is a byte, so it can hold at most 255 fields.
        /// </summary>
        byte FieldCount { get; }
    }
}
