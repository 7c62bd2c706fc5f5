/// <summary>
/// Exposes the geometry provider that it holds.
/// </summary>
internal interface IGeometryHolder
{
	IGeometryProvider GetGeometry();
}
