/// <summary>
/// Receives a change notice carrying the sender and the changed property's name.
/// </summary>
internal interface IChangeListener
{
	void OnChanged(object sender, string propertyName);
}
