/// <summary>
/// Generic holder returning a typed value that can be released.
/// </summary>
internal interface IValueHolder<T>
{
	T GetValue();

	void Release();
}
