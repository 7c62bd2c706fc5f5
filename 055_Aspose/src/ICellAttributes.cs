/// <summary>
/// Integer-keyed cell attribute store with direct, fetched and inherited reads, writes and
/// clearing.
/// </summary>
internal interface ICellAttributes
{
	object GetDirectCellAttr(int key);

	object FetchCellAttr(int key);

	object FetchInheritedCellAttr(int key);

	void SetCellAttr(int key, object value);

	void ClearCellAttrs();
}
