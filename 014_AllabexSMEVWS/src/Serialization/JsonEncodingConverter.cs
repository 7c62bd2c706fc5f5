/*
 * Converts Encoding values to and from JSON, storing each as its web-name string.
 */
using System;
using Newtonsoft.Json;
using System.Text;

namespace Allabex.SMEV.WS.Serialization
{
	public class JsonEncodingConverter : JsonConverter<Encoding>
	{
		public override void WriteJson(JsonWriter writer, Encoding value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value.WebName);
		}

		public override Encoding ReadJson(JsonReader reader, Type objectType, Encoding existingValue, bool hasExistingValue, JsonSerializer serializer)
		{
			var webName = serializer.Deserialize<string>(reader);
			// A JSON null gives a null name, which falls back to UTF-8; an unrecognized name makes
			// Encoding.GetEncoding throw.
			var encoding = Encoding.GetEncoding(webName ?? Encoding.UTF8.WebName);
			return encoding;
		}
	}
}
