using System;
using System.IO;

using Allabex.Core.Configuration;
using Allabex.Core.Serialization.Json;
using Allabex.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Allabex.WebNext.Core.Models
{
	/// <summary>
	/// Средство работы с Json
	/// </summary>
	public static class JsonUtils
	{
		/// <summary>
		/// A fresh serializer on each call. Type names are written for objects so that polymorphic
		/// values round-trip, with the binder controlling type resolution.
		/// </summary>
		private static JsonSerializer CreateSerializer()
		{
			var serializer = JsonSerializer.CreateDefault();
			serializer.TypeNameHandling = TypeNameHandling.Objects;
			serializer.SerializationBinder = new NetCoreSerializationBinder();
			return serializer;
		}

		/// <summary>
		/// Записать объект в компресный джейсон в файл
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="fileName">Имя целового файла</param>
		/// <returns></returns>
		public static void SerializeCompress(this object obj, string fileName) => System.IO.File.WriteAllText(fileName, SerializeCompress(obj));

		/// <summary>
		/// Записать объект в компресный джейсон
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string SerializeCompress(this object obj)
		{
			var serializer = CreateSerializer();

			// GZip-compressed bytes are Base64 encoded so the result can be stored as text.
			using (var stream = obj.SerializeToStream(TrafficCompression.GZip, serializer))
			using (var resultStream = new MemoryStream())
			{
				stream.CopyTo(resultStream);
				var arr = resultStream.ToArray();
				return Convert.ToBase64String(arr);
			}
		}

		/// <summary>
		/// Десериализует объект из строки и распаковывает его
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="str">String</param>
		/// <returns></returns>
		public static T DeserializeDecompressString<T>(this string str) where T : class
		{
			var serializer = CreateSerializer();
			// Expects the exact format from SerializeCompress: Base64 around GZip JSON with type
			// names. Invalid Base64 throws FormatException.
			return Convert.FromBase64String(str).DeserializeFromArray<T>(TrafficCompression.GZip, serializer);
		}
	}
}
