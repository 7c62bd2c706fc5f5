/// <summary>
/// Provider that hands out typed value holders.
/// </summary>
internal interface IValueProvider<T> : IProviderBase
{
	IValueHolder<T> GetHolder();
}
