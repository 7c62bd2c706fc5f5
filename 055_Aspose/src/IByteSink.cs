/// <summary>
/// Accepts a whole byte array in one Write call, with no offset or length.
/// </summary>
internal interface IByteSink
{
	void Write(byte[] data);
}
