/// <summary>
/// Seed updater that takes bytes, optionally together with a long counter.
/// </summary>
internal interface IRandomSeed
{
	void Update(byte[] seed);

	void Update(long counter, byte[] seed);
}
