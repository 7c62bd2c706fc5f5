/// <summary>
/// Sealed ChartDrawingScale subclass with two private static read-only PartDescriptor fields, a
/// primary and a secondary one.
/// </summary>
internal sealed class DrawingPart : ChartDrawingScale {
	private static readonly PartDescriptor PrimaryPart;
	private static readonly PartDescriptor SecondaryPart;
}
