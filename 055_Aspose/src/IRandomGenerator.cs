/// <summary>
/// Random generator that accepts seed material and fills a byte array.
/// </summary>
internal interface IRandomGenerator
{
	void AddSeedMaterial(byte[] seed);

	void NextBytes(byte[] output);
}
