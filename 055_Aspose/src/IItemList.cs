/*
 * Exposes a non-generic ArrayList of items together with their direction source.
 */
using System.Collections;

internal interface IItemList
{
	ArrayList GetItems();

	IDirectionSource GetDirectionSource();
}
