/// <summary>
/// Data tree node with a name, leaf and collection flags, a count and a Reset/MoveNext cursor;
/// values are read by field index or name, and GetChild takes a create flag.
/// </summary>
internal interface IDataNode
{
	string GetName();

	bool IsLeaf();

	bool IsCollection();

	int GetCount();

	void Reset();

	[AbstractMarker(true)]
	bool MoveNext();

	[AbstractMarker(true)]
	int GetFieldIndex(string name);

	[AbstractMarker(true)]
	bool TryGetValue(int index, out object value);

	[AbstractMarker(true)]
	bool TryGetValue(string name, out object value);

	[AbstractMarker(true)]
	IDataNode GetChild(string name, bool create);
}
