/// <summary>
/// Exposes a single accessor that supplies an Animation object.
/// </summary>
internal interface IAnimationSource
{
	Animation GetAnimation();
}
