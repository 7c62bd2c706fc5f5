/// <summary>
/// Sealed ChartDrawingScale subclass with one private static read-only PartDescriptor shared by all
/// instances.
/// </summary>
internal sealed class ChartPart : ChartDrawingScale {
	private static readonly PartDescriptor Descriptor;
}
