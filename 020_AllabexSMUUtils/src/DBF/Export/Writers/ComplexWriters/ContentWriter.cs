using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes;

namespace Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters
{
    /// <summary>
    /// This content type identifies another complex type by the name of its special attriute, so that the format specifications may be built at run time
    /// Useful when the format is not known at compile time as it depends on config or database data
    /// </summary>
    public class ContentWriter : IWriter
    {
        /// <summary>
        /// A simple class that pairs up a PropertyInfo article of type, and its corresponding writer.
        /// </summary>
        private class PropertyInfo_WriterPair
        {
            private IWriter _writer;
            private PropertyInfo _targetPropertyInfo;

            /// <summary>
            /// Creates a pair link to the target type and a writer that should be used in the target type's field.
            /// </summary>
            /// <param name="propertyInfo">The target type's field that the writer should be applied to</param>
            /// <param name="writer">A writer that was initialized and configured by a <see cref="ExportToDBFAttributeBase"/> that was applied to the <paramref name="propertyInfo"/></param>
            public PropertyInfo_WriterPair(PropertyInfo propertyInfo, IWriter writer)
            {
                _targetPropertyInfo = propertyInfo;
                _writer = writer;
            }

            /// <summary>
            /// The target type's property info handle
            /// </summary>
            public PropertyInfo TargetPropertyInfo
            {
                get { return _targetPropertyInfo; }
            }

            /// <summary>
            /// A configured writer to be applied to the target type's field
            /// </summary>
            public IWriter Writer
            {
                get { return _writer; }
            }
        }

        private PropertyInfo_WriterPair[] _fields;

        /// <summary>
        /// This constructor instructs a ContentWriter to get column specifications from the attributes of the <paramref name="contentType"/> parameter.
        /// </summary>
        /// <param name="contentType">The type to look for attributes in that specify contents of the file. The type may be different from the actual type of object provided to e.g. <see cref="WriteValue(object, StreamWriter)"/>, so that only a part of the actual-type-object is exported or in another order.</param>
        public ContentWriter(Type contentType)
        {
            LoadFields(contentType);
        }

        /// <summary>
        /// See <see cref="ContentWriter.ContentWriter(Type)"/>
        /// </summary>
        /// <param name="contentType"></param>
        private void LoadFields(Type contentType)
        {
            List<PropertyInfo_WriterPair> fields = new List<PropertyInfo_WriterPair>();

            // Column order follows the order GetProperties returns, which reflection does not
            // guarantee to match declaration order; header offsets and record bytes both rely on
            // this same array order.
            PropertyInfo[] properties = contentType.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                // Only the first attribute deriving from ExportToDBFAttributeBase is read;
                // Attribute.GetCustomAttribute throws AmbiguousMatchException if a property
                // carries more than one such attribute.
                ExportToDBFAttributeBase exportAsColumn = (ExportToDBFAttributeBase)Attribute.GetCustomAttribute(property, typeof(ExportToDBFAttributeBase));

                if (exportAsColumn != null) // the property has been marked as an Export type attribute
                {
                    fields.Add(
                        new PropertyInfo_WriterPair(
                            property,
                            exportAsColumn.GetWriter()));
                }
            }

            // The writer list is fixed once here, so WriteHeader, WriteValue and the length sums
            // all walk the same fields in the same order.
            _fields = fields.ToArray();
        }

        /// <summary>
        /// Writes the headers of all contained fields to <paramref name="toStream"/>. Must be called prior to <see cref="WriteValue"/>
        /// </summary>
        public void WriteHeader(Stream toStream, int offsetInRecord, NamingParameters namingParameters, System.Text.Encoding fileEncoding)
        {
            // Each field's offset is the running sum of the widths before it; for example, widths
            // 10, 8 and 1 starting at 1 give offsets 1, 11 and 19.
            int innerOffset = offsetInRecord;

            foreach (PropertyInfo_WriterPair field in _fields)
            {
                field.Writer.WriteHeader(toStream, innerOffset, namingParameters, fileEncoding);
                innerOffset += field.Writer.FieldTotalLength;
            }
        }

        /// <summary>
        /// Encodes and writes the values contained in <paramref name="row"/> to <paramref name="streamWriter"/> according to the parameters passed to the method.
        /// Writes empty values of the fields' lengths in case <paramref name="row"/> is null;
        /// </summary>
        /// <param name="row">An object of the type that the <see cref="ContentWriter"/> was initialized with; contains data to be written to <paramref name="streamWriter"/> according to the specification pertaining to {this}</param>
        /// <param name="streamWriter">A handle to a stream that was configured (encoding, POS) to contain a resulting record of the target .DBF file</param>
        public void WriteValue(object row, StreamWriter streamWriter)
        {
            foreach (PropertyInfo_WriterPair field in _fields)
            {
                // A null row still emits every field as blanks, so the record keeps its fixed
                // width and later columns stay aligned.
                if (row != null)
                {
                    // The value is read from the property declared on the content type, so the row
                    // must be that type or a subtype, or GetValue throws TargetException.
                    field.Writer.WriteValue(
                        field.TargetPropertyInfo.GetValue(row, new object[] { }),
                        streamWriter
                    );
                }
                else
                {
                    field.Writer.WriteValue(
                        null,
                        streamWriter
                    );
                }
            }
        }

        public short FieldTotalLength
        {
            get
            {
                // The sum is short arithmetic with no overflow check, so past 32767 it silently
                // wraps.
                short totalLength = 0;

                foreach (PropertyInfo_WriterPair field in _fields)
                {
                    totalLength += field.Writer.FieldTotalLength;
                }

                return totalLength;
            }
        }

        public byte FieldCount
        {
            get
            {
                // The count is byte arithmetic with no check, so more than 255 fields wrap to a
                // small number.
                byte fieldCount = 0;

                foreach (PropertyInfo_WriterPair field in _fields)
                {
                    fieldCount += field.Writer.FieldCount;
                }

                return fieldCount;
            }
        }
    }
}
