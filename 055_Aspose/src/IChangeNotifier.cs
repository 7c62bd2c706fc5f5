/// <summary>
/// Lets IChangeListener instances subscribe to and unsubscribe from change notifications.
/// </summary>
internal interface IChangeNotifier
{
	void Subscribe(IChangeListener listener);

	void Unsubscribe(IChangeListener listener);
}
