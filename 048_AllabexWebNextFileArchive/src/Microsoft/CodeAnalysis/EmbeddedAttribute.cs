/*
 * Declares an empty marker attribute that applies only to classes and is left out of code
 * coverage.
 */
using System;

#nullable enable
namespace Microsoft.CodeAnalysis
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class)]
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
#nullable disable
