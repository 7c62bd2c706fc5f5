/// <summary>
/// Holds a current and a default BorderSet, each with its own getter and setter.
/// </summary>
internal interface IBorderHolder
{
	BorderSet GetBorders();

	void SetBorders(BorderSet borders);

	BorderSet GetDefaultBorders();

	void SetDefaultBorders(BorderSet borders);
}
