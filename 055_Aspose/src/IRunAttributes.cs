/// <summary>
/// Integer-keyed run attribute store with count, lookup, set, remove and clear.
/// </summary>
internal interface IRunAttributes
{
	object GetDirectRunAttr(int key);

	int GetAttrCount();

	object FetchRunAttr(int key);

	void SetRunAttr(int key, object value);

	void RemoveRunAttr(int key);

	void ClearRunAttrs();
}
