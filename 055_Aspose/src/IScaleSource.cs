/// <summary>
/// Supplies a scale as a double, unlike the float IScaleProvider.
/// </summary>
internal interface IScaleSource
{
	double GetScale();
}
