/*
 * Declares an empty internal sealed attribute, with nullable annotations enabled only around it.
 */
#nullable enable
namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : System.Attribute { }
}
#nullable disable
