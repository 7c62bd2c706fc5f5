using System;

namespace Allabex.Core.Serialization.Json
{
    /// <summary>
    /// Marks a type that may be sent as JSON between the client and the server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, Inherited = false)]
    public sealed class JsonSerializableAttribute : Attribute
    {
    }
}
