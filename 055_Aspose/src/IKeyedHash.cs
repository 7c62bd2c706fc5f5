/// <summary>
/// Keyed hash: Init with key parameters, then Compute over input and DoFinal writes at an offset.
/// </summary>
internal interface IKeyedHash
{
	void Init(KeyParameters parameters);

	string GetAlgorithmName();

	int DoFinal(byte[] output, int offset);

	int Compute(byte[] input);
}
