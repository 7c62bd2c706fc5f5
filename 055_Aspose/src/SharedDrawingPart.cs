/// <summary>
/// Unsealed ChartDrawingScale subclass that exposes protected primary and secondary static
/// PartDescriptor fields to its subclasses.
/// </summary>
internal class SharedDrawingPart : ChartDrawingScale {
	protected static readonly PartDescriptor PrimaryPart;
	protected static readonly PartDescriptor SecondaryPart;
}
