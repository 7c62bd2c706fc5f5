/// <summary>
/// Supplies RunProperties for formatting.
/// </summary>
internal interface IRunFormatting
{
	[AbstractMarker(true)]
	RunProperties GetRunProperties();
}
