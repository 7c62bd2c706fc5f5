/*
 * Keeps a table layout's row or column styles in an ArrayList and ties each to the collection's
 * owner through its Owner property: adding, inserting or replacing claims a style, while removing
 * or clearing sets its Owner back to null. Each of these changes then asks for a new layout of the
 * owner through PerformLayout, keyed by the PropertyName a subclass supplies. The typed indexer
 * setter goes through the IList indexer, so both share one claim-and-release path.
 */
using System;
using System.Collections;
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The row or column styles of a table layout; a change lays the owner out again.
	/// </summary>
	public abstract class MonoTableLayoutStyleCollection : IList
	{
		private readonly ArrayList innerList = new ArrayList();
		private IMonoArrangedElement owner;

		internal MonoTableLayoutStyleCollection(IMonoArrangedElement owner)
		{
			this.owner = owner;
		}

		internal abstract string PropertyName { get; }

		internal IMonoArrangedElement Owner
		{
			get { return this.owner; }
		}

		public int Count
		{
			get { return this.innerList.Count; }
		}

		public MonoTableLayoutStyle this[int index]
		{
			get { return (MonoTableLayoutStyle)this.innerList[index]; }
			set { ((IList)this)[index] = value; }
		}

		/// <summary>
		/// Owners are released before the list is emptied, and layout runs even when the list was
		/// already empty.
		/// </summary>
		public void Clear()
		{
			foreach (MonoTableLayoutStyle style in this.innerList)
				style.Owner = null;

			this.innerList.Clear();
			this.PerformLayout();
		}

		public void RemoveAt(int index)
		{
			// An index out of range throws here, before any style is released or layout is asked
			// for.
			MonoTableLayoutStyle style = (MonoTableLayoutStyle)this.innerList[index];
			style.Owner = null;
			this.innerList.RemoveAt(index);
			this.PerformLayout();
		}

		private void PerformLayout()
		{
			// A collection made with a null owner never asks for layout.
			if (this.owner != null)
				MonoLayoutTransaction.DoLayout(this.owner, this.owner, this.PropertyName);
		}

		private MonoTableLayoutStyle Claim(object value)
		{
			// A value that is not a style fails this cast with InvalidCastException; null passes
			// the cast and is caught below, and a style whose Owner is already set is refused.
			MonoTableLayoutStyle style = (MonoTableLayoutStyle)value;
			if (style == null)
				throw new ArgumentNullException("value");
			if (style.Owner != null)
				throw new ArgumentException("value");

			style.Owner = this.owner;
			return style;
		}

		int IList.Add(object value)
		{
			int index = this.innerList.Add(this.Claim(value));
			this.PerformLayout();
			return index;
		}

		void IList.Insert(int index, object value)
		{
			this.innerList.Insert(index, this.Claim(value));
			this.PerformLayout();
		}

		void IList.Remove(object value)
		{
			// A value not in the list is ignored and no layout runs.
			int index = this.innerList.IndexOf(value);
			if (index >= 0)
				this.RemoveAt(index);
		}

		bool IList.Contains(object value)
		{
			return this.innerList.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return this.innerList.IndexOf(value);
		}

		object IList.this[int index]
		{
			get { return this.innerList[index]; }
			set
			{
				MonoTableLayoutStyle old = (MonoTableLayoutStyle)this.innerList[index];
				// The new style is claimed before the old one is released, so a refused value
				// leaves the list and the old style's owner as they were.
				MonoTableLayoutStyle style = this.Claim(value);
				old.Owner = null;
				this.innerList[index] = style;
				this.PerformLayout();
			}
		}

		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this.innerList.SyncRoot; } }

		void ICollection.CopyTo(Array array, int index)
		{
			this.innerList.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return this.innerList.GetEnumerator();
		}
	}
}
