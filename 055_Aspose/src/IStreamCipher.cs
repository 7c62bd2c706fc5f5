/// <summary>
/// Stream cipher: Init sets direction, then bytes are transformed singly by ReturnByte or as ranges
/// by ProcessBytes.
/// </summary>
internal interface IStreamCipher
{
	string GetAlgorithmName();

	void Init(bool forEncryption, ICipherParameters parameters);

	byte ReturnByte(byte input);

	void ProcessBytes(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

	void Reset();
}
