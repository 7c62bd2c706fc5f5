/// <summary>
/// Supplies a single LayoutDirection value.
/// </summary>
internal interface IDirectionSource
{
	LayoutDirection GetDirection();
}
