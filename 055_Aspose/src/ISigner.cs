/// <summary>
/// Signer: Init for signing or verifying, feed bytes, then generate a signature or verify one.
/// </summary>
internal interface ISigner
{
	string GetAlgorithmName();

	void Init(bool forSigning, ICipherParameters parameters);

	void Update(byte input);

	void BlockUpdate(byte[] input, int offset, int length);

	byte[] GenerateSignature();

	bool VerifySignature(byte[] signature);

	void Reset();
}
