/// <summary>
/// Exposes the four edge coordinates of a rectangle as doubles.
/// </summary>
internal interface IBounds
{
	double GetLeft();

	double GetTop();

	double GetRight();

	double GetBottom();
}
