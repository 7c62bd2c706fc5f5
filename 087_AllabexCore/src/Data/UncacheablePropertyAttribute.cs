using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Marks a property of an outcome or identifier that is left out when the object is cached.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class UncacheablePropertyAttribute : Attribute
    {
    }
}
