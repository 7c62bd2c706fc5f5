/// <summary>
/// Creates a CipherInstance from an algorithm identifier and key parameters.
/// </summary>
internal interface ICipherFactory
{
	CipherInstance Create(AlgorithmIdentifier algorithm, KeyParameters parameters);
}
