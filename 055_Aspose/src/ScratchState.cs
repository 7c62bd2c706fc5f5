/// <summary>
/// Mutable holder for a name and an integer index; until they are set, they are null and 0.
/// </summary>
internal sealed class ScratchState
{
	private string _name;
	private int _index;

	public ScratchState()
	{
	}

	internal string GetName()
	{
		return _name;
	}

	internal void SetName(string name)
	{
		_name = name;
	}

	internal int GetIndex()
	{
		return _index;
	}

	internal void SetIndex(int index)
	{
		_index = index;
	}
}
