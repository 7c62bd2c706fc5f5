/*
 * Writes a fixed-length run of repeated fields, with one item-writer slot per index from startFrom
 * to end inclusive. The header pass sets a naming parameter to each index in turn, so the item
 * writer can name its fields per index, and places the slots one after another. The value pass
 * always fills every slot, so each record keeps the same width whatever the collection's size.
 */
using System.Collections;
using System.IO;
using System.Text;

namespace Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters
{
    public class ArrayWriter : IWriter
    {
        private byte _startFrom;
        private byte _end;
        private string _namingVariableName;
        private IWriter _itemWriter;

        /// <param name="namingVariableName">Имя в форматной строке</param>
        /// <param name="startFrom">Стартовое значение подстановки в форматной строке</param>
        /// <param name="end">Конечное значение подстановки в форматной строке</param>
        public ArrayWriter(string namingVariableName, byte startFrom, byte end, IWriter itemWriter)
        {
            _startFrom = startFrom;
            _end = end;
            _namingVariableName = namingVariableName;
            _itemWriter = itemWriter;
        }

        public void WriteHeader(Stream toStream, int offsetInRecord, NamingParameters namingParameters, Encoding fileEncoding)
        {
            int offset = offsetInRecord;
            if (!namingParameters.ContainsKey(_namingVariableName))
            {
                namingParameters.Add(_namingVariableName, "0");
            }

            // Each index moves the offset on by one item's width. For example, startFrom 1, end 3
            // and 10-byte items put fields at o, o+10 and o+20. The naming parameter is left at
            // the last index.
            for (int i = _startFrom; i <= _end; i++)
            {
                namingParameters[_namingVariableName] = i.ToString();
                _itemWriter.WriteHeader(toStream, offset, namingParameters, fileEncoding);
                offset += _itemWriter.FieldTotalLength;
            }
        }

        public void WriteValue(object value, StreamWriter streamWriter)
        {
            int pointer = _startFrom;
            if (value != null)
            {
                foreach (object item in (IEnumerable)value)
                {
                    _itemWriter.WriteValue(item, streamWriter);
                    pointer++;
                    if (pointer > _end)
                    {
                        break;
                    }
                }
            }

            // Fills missing items with null values. For example, startFrom 1, end 3 and two items
            // leave pointer at 3, so one null is written. Items beyond end are cut off by the
            // break above.
            for (int i = pointer; i <= _end; i++)
            {
                _itemWriter.WriteValue(null, streamWriter);
            }
        }

        public short FieldTotalLength { get { return (short)(ArrayLength * _itemWriter.FieldTotalLength); } }
        
        private byte ArrayLength { get { return (byte) (_end - _startFrom + 1); } }

        public byte FieldCount { get { return (byte) (ArrayLength * _itemWriter.FieldCount); } }
    }
}
