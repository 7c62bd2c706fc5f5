/// <summary>
/// Holder whose value may be absent, with a getter and Release.
/// </summary>
internal interface IOptionalValue
{
	bool HasValue();

	object GetValue();

	void Release();
}
