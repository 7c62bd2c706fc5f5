/*
 * Wraps an ArrayList of children that internal code fills through InnerList. Outside callers can
 * count, enumerate, search and copy it, but every IList member that would add, remove or replace
 * throws NotSupportedException. IsReadOnly and IsFixedSize report the ArrayList's own flags, so
 * they can say false even though those members refuse edits.
 */
using System;
using System.Collections;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The children of an arranged element, kept in InnerList; read-only through IList.
	/// </summary>
	public class MonoArrangedElementCollection : IList
	{
		/// <summary>
		/// A single static instance with zero capacity, so anything added through its InnerList is
		/// seen by every holder.
		/// </summary>
		internal static readonly MonoArrangedElementCollection Empty = new MonoArrangedElementCollection(0);

		private readonly ArrayList innerList;

		internal MonoArrangedElementCollection()
		{
			// Starts with room for four children; the ArrayList grows as needed.
			this.innerList = new ArrayList(4);
		}

		private MonoArrangedElementCollection(int capacity)
		{
			this.innerList = new ArrayList(capacity);
		}

		internal ArrayList InnerList
		{
			get { return this.innerList; }
		}

		public virtual int Count
		{
			get { return this.innerList.Count; }
		}

		public virtual bool IsReadOnly
		{
			get { return this.innerList.IsReadOnly; }
		}

		public void CopyTo(Array array, int index)
		{
			this.innerList.CopyTo(array, index);
		}

		public virtual IEnumerator GetEnumerator()
		{
			return this.innerList.GetEnumerator();
		}

		bool ICollection.IsSynchronized
		{
			get { return this.innerList.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return this.innerList.SyncRoot; }
		}

		bool IList.IsFixedSize
		{
			get { return this.innerList.IsFixedSize; }
		}

		object IList.this[int index]
		{
			get { return this.innerList[index]; }
			set { throw new NotSupportedException(); }
		}

		int IList.Add(object value)
		{
			throw new NotSupportedException();
		}

		void IList.Clear()
		{
			throw new NotSupportedException();
		}

		bool IList.Contains(object value)
		{
			return this.innerList.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return this.innerList.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		void IList.Remove(object value)
		{
			throw new NotSupportedException();
		}

		void IList.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}
	}
}
