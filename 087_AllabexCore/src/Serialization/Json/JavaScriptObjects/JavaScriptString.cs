namespace Allabex.Core.Serialization.Json.JavaScriptObjects
{
    /// <summary>
    /// A JSON string.
    /// </summary>
    public class JavaScriptString
    {
        public JavaScriptString(string value)
        {
            SerializationStub = value;
        }

        /// <summary>The text of the string.</summary>
        public string SerializationStub { get; }
    }
}
