// This is a place holder to compile Roslyn artifacts
// https://github.com/dotnet/roslyn/issues/10357#issuecomment-253631231

namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>
    /// An empty marker attribute that lets code generated for the compiler build.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute() { }
    }
}
