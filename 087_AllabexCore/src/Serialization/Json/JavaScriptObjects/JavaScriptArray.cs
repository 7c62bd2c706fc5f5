using System.Collections.Generic;

namespace Allabex.Core.Serialization.Json.JavaScriptObjects
{
    /// <summary>
    /// A JSON array: its items in order.
    /// </summary>
    public class JavaScriptArray : List<object>
    {
    }
}
