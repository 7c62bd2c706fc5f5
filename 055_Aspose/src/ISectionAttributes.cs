/// <summary>
/// Integer-keyed section attribute store with direct and fetched reads, writes and clearing.
/// </summary>
internal interface ISectionAttributes
{
	object GetDirectSectionAttr(int key);

	object FetchSectionAttr(int key);

	void SetSectionAttr(int key, object value);

	void ClearSectionAttrs();
}
