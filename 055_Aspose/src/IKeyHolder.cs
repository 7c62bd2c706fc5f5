/// <summary>
/// Exposes the asymmetric key that it holds.
/// </summary>
internal interface IKeyHolder
{
	IAsymmetricKey GetKey();
}
