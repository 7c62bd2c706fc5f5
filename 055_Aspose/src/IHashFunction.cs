/// <summary>
/// Keyed hash: Initialize with a key, Update with byte ranges, DoFinal writes the result at an
/// offset.
/// </summary>
internal interface IHashFunction
{
	void Update(byte[] input, int offset, int length);

	int DoFinal(byte[] output, int offset);

	int GetHashSize();

	void Initialize(byte[] key);
}
