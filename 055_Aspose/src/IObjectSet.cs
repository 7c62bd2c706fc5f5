/*
 * Enumerable object set whose Add and Remove return booleans, with Contains, Clear and a count.
 */
using System.Collections;

internal interface IObjectSet : IEnumerable
{
	bool Add(object item);

	void Clear();

	bool Remove(object item);

	bool Contains(object item);

	int GetCount();
}
