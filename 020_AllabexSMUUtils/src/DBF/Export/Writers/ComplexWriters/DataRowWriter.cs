using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Allabex.SMU.Utils.DBF.Export.Writers.BasicFieldWriters;

namespace Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters
{
    /// <summary>
    /// Consumes <see cref="DataRow"/> objects. Passed to other classes when the format is defined by a specification table.
    /// </summary>
    public class DataRowWriter : IWriter
    {
        private class ColumnWriterPair
        {
            public ColumnWriterPair(string columnName, IWriter writer)
            {
                TargetColumnName = columnName;
                Writer = writer;
            }

            public string TargetColumnName
            {
                get;
            }

            public IWriter Writer
            {
                get;
            }
        }

        ColumnWriterPair[] _columns;

        /// <summary>
        /// Loads headers from a <paramref name="specificationTable"/> containing at least the following columns: up to 10 Latin symbols, representing the column name, numeric length (e.g. "2"), and the type, represented by a single character (e.g. "N" for Numeric)
        /// </summary>
        /// <param name="specificationTable"></param>
        /// <exception cref="InvalidOperationException">The <paramref name="specificationTable"/> contains an unrecognized column type</exception>
        public DataRowWriter(DataTable specificationTable)
        {
            LoadColumns(specificationTable);
        }

        private void LoadColumns(DataTable specificationTable)
        {
            // Rows are read in table order, and that order becomes the column order in both header
            // and records.
            var fields = new List<ColumnWriterPair>();

            foreach (DataRow row in specificationTable.Rows)
            {
                string columnName = row["col_code"].ToString();
                FieldWriterBase writer;

                // A missing or unparsable length becomes 255, the largest width a byte can hold.
                if (!byte.TryParse(row["col_len"].ToString(), out byte columnLength))
                {
                    columnLength = byte.MaxValue;
                }

                // A missing or unparsable scale means no decimal places.
                if (!byte.TryParse(row["col_scale"].ToString(), out byte columnFractionCut))
                {
                    columnFractionCut = 0;
                }

                // Only the exact string "1" enables truncation; any other value, including DBNull,
                // leaves it off and makes overlong character values throw.
                bool columnTruncate = row["truncate_val"].ToString() == "1";

                // A null col_type cell is DBNull rather than null, so the ?. never triggers; it
                // becomes an empty string and falls to the default case.
                switch (row["col_type"]?.ToString().ToUpper())
                {
                    case "C":
                        writer = new CharacterFieldWriter(columnName, columnLength, columnTruncate);
                        break;
                    case "D":
                        writer = new DateFieldWriter(columnName);
                        break;
                    case "L":
                        writer = new LogicalFieldWriter(columnName);
                        break;
                    case "N":
                        // The scale counts digits after the dot inside the total width, so it has
                        // to leave room for the integer part, sign and dot.
                        writer = new NumericFieldWriter(columnName, columnLength, columnFractionCut);
                        break;
                    default:
                        throw new InvalidOperationException(@"Неподдерживаемый тип столбца DBF - """ + row["col_type"]?.ToString().ToUpper() + @"""");
                }

                fields.Add(new ColumnWriterPair(columnName, writer));
            }

            _columns = fields.ToArray();
        }

        /// <summary>
        /// Writes the headers of all specified columns to <paramref name="toStream"/>. Must be called prior to <see cref="WriteValue"/>
        /// </summary>
        public void WriteHeader(Stream toStream, int offsetInRecord, NamingParameters namingParameters, System.Text.Encoding fileEncoding)
        {
            int innerOffset = offsetInRecord;

            foreach (ColumnWriterPair column in _columns)
            {
                column.Writer.WriteHeader(toStream, innerOffset, namingParameters, fileEncoding);
                innerOffset += column.Writer.FieldTotalLength;
            }
        }

        /// <summary>
        /// Encodes and writes the values of the specified columns contained in <paramref name="row"/> to <paramref name="streamWriter"/> according to the specifications provided when initializing the instance
        /// Writes empty values of the columns' lengths in case <paramref name="row"/> is null or the column value is <see cref="DBNull"/>;
        /// </summary>
        /// <param name="row">An instance of <see cref="DataRow"/>, that contains the specified columns, or null</param>
        /// <param name="streamWriter">A handle to a stream that was configured (encoding, POS) to contain a resulting record of the target .DBF file</param>
        public void WriteValue(object row, StreamWriter streamWriter)
        {
            foreach (var column in _columns)
            {
                // A non-DataRow value makes every column blank, the same as null.
                DataRow tRow = row as DataRow;
                // A missing column name throws ArgumentException here instead of being written as
                // blanks.
                if (tRow != null && tRow[column.TargetColumnName] != DBNull.Value)
                {
                    column.Writer.WriteValue(
                        tRow[column.TargetColumnName],
                        streamWriter
                    );
                }
                else
                {
                    column.Writer.WriteValue(null, streamWriter);
                }
            }
        }

        public short FieldTotalLength
        {
            get
            {
                // The sum is short arithmetic with no overflow check, so it can silently wrap.
                short totalLength = 0;

                foreach (ColumnWriterPair column in _columns)
                {
                    totalLength += column.Writer.FieldTotalLength;
                }

                return totalLength;
            }
        }

        public byte FieldCount
        {
            get
            {
                byte fieldCount = 0;

                foreach (ColumnWriterPair column in _columns)
                {
                    fieldCount += column.Writer.FieldCount;
                }

                return fieldCount;
            }
        }
    }
}
