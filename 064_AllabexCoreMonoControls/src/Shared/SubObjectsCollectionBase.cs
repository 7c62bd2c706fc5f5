using System;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// A collection of sub-objects; changes of its items reach its own listeners through
	/// OnSubObjectPropChanged, which by default passes them on.
	/// </summary>
	[Serializable]
	public abstract class SubObjectsCollectionBase : DisposableObjectCollectionBase
	{
		protected SubObjectsCollectionBase()
		{
		}

		/// <summary>
		/// Adds the item at the end; the item raises Added.
		/// </summary>
		protected internal int InternalAdd(SubObjectBase item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			int index = this.List.Add(item);
			item.OnAdded();
			return index;
		}

		protected internal void InternalInsert(int index, SubObjectBase item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			this.List.Insert(index, item);
			item.OnAdded();
		}

		/// <summary>
		/// Removes the item; it raises Removed.
		/// </summary>
		protected internal void InternalRemove(SubObjectBase item)
		{
			int index = this.List.IndexOf(item);
			if (index >= 0)
				this.InternalRemove(index);
		}

		protected internal void InternalRemove(int index)
		{
			SubObjectBase item = this.List[index] as SubObjectBase;
			this.List.RemoveAt(index);

			if (item != null)
				item.OnRemoved();
		}

		/// <summary>
		/// Removes all items; each raises Removed.
		/// </summary>
		protected internal void InternalClear()
		{
			object[] items = this.List.ToArray();
			this.List.Clear();

			foreach (object item in items)
			{
				SubObjectBase subObject = item as SubObjectBase;
				if (subObject != null)
					subObject.OnRemoved();
			}
		}
	}
}
