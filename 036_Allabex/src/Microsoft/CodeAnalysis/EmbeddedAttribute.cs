using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates a particular source should be embedded into the assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
