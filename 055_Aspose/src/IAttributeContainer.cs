/// <summary>
/// Integer-keyed attribute store with direct, fetched and inherited lookups, plus set, clear and
/// normalise operations.
/// </summary>
internal interface IAttributeContainer
{
	object GetDirectAttr(int key);

	object FetchAttr(int key);

	object FetchInheritedAttr(int key);

	void SetAttr(int key, object value);

	void ClearAttrs();

	[AbstractMarker(true)]
	void Normalize();
}
