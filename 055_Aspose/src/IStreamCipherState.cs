/// <summary>
/// Keyed stream cipher state that can seek to a position and process buffers given without a
/// separate output array.
/// </summary>
internal interface IStreamCipherState
{
	void Initialize(byte[] key);

	void Seek(long position);

	void Process(byte[] data);

	void Process(byte[] data, int offset, int length);
}
