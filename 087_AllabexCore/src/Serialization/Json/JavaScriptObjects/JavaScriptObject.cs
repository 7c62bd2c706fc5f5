using System.Collections.Generic;

namespace Allabex.Core.Serialization.Json.JavaScriptObjects
{
    /// <summary>
    /// A JSON object: its properties by name.
    /// </summary>
    public class JavaScriptObject
    {
        public Dictionary<string, object> Dictionary { get; } = new Dictionary<string, object>();
    }
}
