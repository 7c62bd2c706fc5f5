/// <summary>
/// Key wrapping: Init for wrapping or unwrapping, then Wrap and Unwrap return byte arrays from an
/// input range.
/// </summary>
internal interface IWrapper
{
	string GetAlgorithmName();

	void Init(bool forWrapping, ICipherParameters parameters);

	byte[] Wrap(byte[] input, int offset, int length);

	byte[] Unwrap(byte[] input, int offset, int length);
}
