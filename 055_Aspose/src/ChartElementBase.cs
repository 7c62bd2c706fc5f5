internal abstract partial class ChartElementBase : IDefaultValueProvider
{
	/// <summary>
	/// Set only through SetDefaultValue; ResolveTarget reads this field directly, so an override of
	/// GetDefaultValue does not change what it resolves.
	/// </summary>
	private ChartFormat _defaultValue;

	protected ChartElementBase()
	{
	}

	public virtual ChartFormat GetDefaultValue()
	{
		return _defaultValue;
	}

	public virtual void SetDefaultValue(ChartFormat defaultValue)
	{
		_defaultValue = defaultValue;
	}

	/// <summary>
	/// Returns whatever smethod_0 yields for the stored default.
	/// </summary>
	protected ChartFormat ResolveTarget()
	{
		return smethod_0(_defaultValue);
	}
}
