/// <summary>
/// Digest: BlockUpdate feeds byte ranges, DoFinal writes the result, Reset restarts.
/// </summary>
internal interface IDigest
{
	void BlockUpdate(byte[] input, int offset, int length);

	int DoFinal(byte[] output, int offset);

	int GetDigestSize();

	void Reset();
}
