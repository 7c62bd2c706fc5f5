/// <summary>
/// Signer that can also recover a message from a signature.
/// </summary>
internal interface ISignerWithRecovery : ISigner
{
	bool HasFullMessage();

	byte[] GetRecoveredMessage();

	void UpdateWithRecoveredMessage(byte[] signature);
}
