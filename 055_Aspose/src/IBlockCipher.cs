/// <summary>
/// Block cipher: Init sets direction and parameters, then ProcessBlock transforms one block from an
/// input offset to an output offset.
/// </summary>
internal interface IBlockCipher
{
	string GetAlgorithmName();

	void Init(bool forEncryption, ICipherParameters parameters);

	int GetBlockSize();

	bool IsPartialBlockOkay();

	int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

	void Reset();
}
