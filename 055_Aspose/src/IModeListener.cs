/// <summary>
/// Receives a DisplayMode through SetMode.
/// </summary>
internal interface IModeListener
{
	void SetMode(DisplayMode mode);
}
