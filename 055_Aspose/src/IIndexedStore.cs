/*
 * Store addressed by kind and scope that reports counts and sets a value given a start index and a
 * count.
 */
using Aspose.Words;

internal interface IIndexedStore
{
	int GetCount(StoreKind kind, StoreScope scope);

	[AbstractMarker(true)]
	void Set(StoreKind kind, int index, int count, StoreScope scope, object value);
}
