using System;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Allabex.Json.Converters.Dataset
{
    /// <summary>
    /// Writes a DataRow as a one-row table (an array with the row object) and reads it back as the
    /// row of a new table.
    /// </summary>
    public class JsonDataRowConverter : JsonConverter
    {
        private readonly DataTableConverter m_tableConverter = new DataTableConverter();

        public override bool CanConvert(Type objectType)
        {
            return typeof(DataRow).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            var row = (DataRow)value;
            var table = row.Table.Clone();
            table.ImportRow(row);
            m_tableConverter.WriteJson(writer, table, serializer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var table = (DataTable)m_tableConverter.ReadJson(reader, typeof(DataTable), null, serializer);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }
    }
}
