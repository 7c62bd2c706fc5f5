/// <summary>
/// Asymmetric cipher whose ProcessBlock returns a byte array instead of writing into a caller
/// buffer.
/// </summary>
internal interface IAsymmetricBlockCipher
{
	string GetAlgorithmName();

	void Init(bool forEncryption, ICipherParameters parameters);

	int GetInputBlockSize();

	int GetOutputBlockSize();

	byte[] ProcessBlock(byte[] input, int offset, int length);
}
