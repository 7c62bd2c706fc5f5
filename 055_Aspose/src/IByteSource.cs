/// <summary>
/// Produces its content as a single byte array.
/// </summary>
internal interface IByteSource
{
	byte[] GetBytes();
}
