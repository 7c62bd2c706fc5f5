using System;
using System.IO;
using System.Linq;
using Allabex.Core.Serialization.Json.JavaScriptObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.Core.Serialization.Json
{
    /// <summary>
    /// Reads JSON text into the JavaScript objects (<see cref="JavaScriptObject"/>, <see cref="JavaScriptArray"/>,
    /// <see cref="JavaScriptString"/>); numbers, true/false and null are kept as their .NET values.
    /// </summary>
    public static class JavaScriptDeserializer
    {
        /// <summary>The value of the JSON text <paramref name="json"/> as <typeparamref name="T"/>.</summary>
        public static T DeserializeFromJson<T>(string json) where T : class
        {
            // strings stay strings (no reading of dates out of them)
            JToken token;
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                token = JToken.ReadFrom(reader);
            var value = Convert(token);
            if (value != null && !(value is T))
                throw new InvalidCastException(string.Format("JSON не является {0}", typeof(T).Name));
            return (T)value;
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JavaScriptObject();
                    foreach (var property in ((JObject)token).Properties())
                        obj.Dictionary[property.Name] = Convert(property.Value);
                    return obj;
                case JTokenType.Array:
                    var array = new JavaScriptArray();
                    array.AddRange(token.Children().Select(Convert));
                    return array;
                case JTokenType.String:
                    return new JavaScriptString(token.Value<string>());
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
