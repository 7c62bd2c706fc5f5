namespace Microsoft.CodeAnalysis
{
#pragma warning disable
    using System;

    /// <summary>
    /// Indicates that the compiler can emit the attribute in user code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
