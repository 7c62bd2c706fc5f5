/// <summary>
/// Authenticated block cipher: Init sets the direction and parameters, ProcessByte, ProcessBytes
/// and DoFinal write into caller buffers at offsets, and GetMac returns the MAC bytes.
/// </summary>
internal interface IAeadBlockCipher
{
	string GetAlgorithmName();

	void Init(bool forEncryption, ICipherParameters parameters);

	int GetBlockSize();

	int ProcessByte(byte input, byte[] output, int outputOffset);

	int ProcessBytes(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

	int DoFinal(byte[] output, int outputOffset);

	byte[] GetMac();

	int GetUpdateOutputSize(int length);

	int GetOutputSize(int length);

	void Reset();
}
