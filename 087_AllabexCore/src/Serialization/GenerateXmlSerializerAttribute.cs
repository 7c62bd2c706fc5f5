using System;

namespace Allabex.Core.Serialization
{
    /// <summary>
    /// Marks a type whose XML serializer is generated ahead of use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class GenerateXmlSerializerAttribute : Attribute
    {
    }
}
