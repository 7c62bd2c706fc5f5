/// <summary>
/// Pairs an int tag with an object value; both readonly fields are set only by the constructor.
/// </summary>
internal sealed class TaggedValue
{
	internal TaggedValue(int tag, object value)
	{
		this.tag = tag;
		this.value = value;
	}

	internal int GetTag()
	{
		return this.tag;
	}

	internal object GetValue()
	{
		return this.value;
	}

	private readonly int tag;

	private readonly object value;
}
