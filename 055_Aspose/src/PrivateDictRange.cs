/// <summary>
/// The location and contents of a private dictionary.
/// </summary>
internal sealed class PrivateDictRange
{
	private readonly int offset;
	private readonly int size;
	private readonly ShapeCollectionIndex dict = new ShapeCollectionIndex();

	public PrivateDictRange(int offset, int size)
	{
		this.offset = offset;
		this.size = size;
	}

	internal int GetOffset()
	{
		return offset;
	}

	internal int GetSize()
	{
		return size;
	}

	internal ShapeCollectionIndex GetDict()
	{
		return dict;
	}
}
