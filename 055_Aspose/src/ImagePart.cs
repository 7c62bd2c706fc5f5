/// <summary>
/// Sealed ChartDrawingScale subclass with one private static read-only PartDescriptor shared by all
/// instances.
/// </summary>
internal sealed class ImagePart : ChartDrawingScale {
	private static readonly PartDescriptor Descriptor;
}
