/*
 * A row-style collection that exposes typed methods, which forward to the base collection's IList
 * implementation. Only MonoRowStyle values get through these methods, and PropertyName reports the
 * row-styles property.
 */
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls
{
	public class MonoTableLayoutRowStyleCollection : MonoTableLayoutStyleCollection
	{
		/// <summary>
		/// With no owner, null is passed to the base collection.
		/// </summary>
		internal MonoTableLayoutRowStyleCollection() : base(null)
		{
		}

		internal MonoTableLayoutRowStyleCollection(IMonoArrangedElement Owner) : base(Owner)
		{
		}

		internal override string PropertyName => MonoPropertyNames.RowStyles;

		public int Add(MonoRowStyle rowStyle)
		{
			// Returns whatever index the base IList.Add returns.
			return ((System.Collections.IList)this).Add(rowStyle);
		}

		public bool Contains(MonoRowStyle rowStyle)
		{
			return ((System.Collections.IList)this).Contains(rowStyle);
		}

		public int IndexOf(MonoRowStyle rowStyle)
		{
			return ((System.Collections.IList)this).IndexOf(rowStyle);
		}

		public void Insert(int index, MonoRowStyle rowStyle)
		{
			((System.Collections.IList)this).Insert(index, rowStyle);
		}

		public void Remove(MonoRowStyle rowStyle)
		{
			((System.Collections.IList)this).Remove(rowStyle);
		}
	}
}
