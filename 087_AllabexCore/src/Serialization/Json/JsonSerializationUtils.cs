using Newtonsoft.Json;

namespace Allabex.Core.Serialization.Json
{
    /// <summary>
    /// JSON text of objects.
    /// </summary>
    public static class JsonSerializationUtils
    {
        /// <summary>
        /// The object as JSON text.
        /// </summary>
        public static string JsonSerialize(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
