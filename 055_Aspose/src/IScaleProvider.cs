/// <summary>
/// Supplies a scale as a float.
/// </summary>
internal interface IScaleProvider
{
	float GetScale();
}
