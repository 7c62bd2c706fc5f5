/// <summary>
/// Pairs a chart path shape with the ClipRegion associated with it.
/// </summary>
internal interface IClippedShape
{
	ClipRegion GetClip();

	ChartPathShape GetShape();
}
