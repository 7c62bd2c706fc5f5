/// <summary>
/// Key agreement: Init with own parameters, then CalculateAgreement with a peer key yields a
/// LargeInteger.
/// </summary>
internal interface IBasicAgreement
{
	void Init(ICipherParameters parameters);

	LargeInteger CalculateAgreement(ICipherParameters publicKey);
}
