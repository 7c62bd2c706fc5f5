/// <summary>
/// MAC: Init with parameters, feed single bytes or ranges, then DoFinal writes the result at an
/// offset.
/// </summary>
internal interface IMac
{
	void Init(ICipherParameters parameters);

	string GetAlgorithmName();

	int GetMacSize();

	void Update(byte input);

	void BlockUpdate(byte[] input, int offset, int length);

	int DoFinal(byte[] output, int offset);

	void Reset();
}
