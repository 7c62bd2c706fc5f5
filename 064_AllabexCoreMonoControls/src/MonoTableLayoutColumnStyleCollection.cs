/*
 * A column-style collection that exposes typed methods, which forward to the base collection's
 * IList implementation. Only MonoColumnStyle values get through these methods, and PropertyName
 * reports the column-styles property.
 */
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls
{
	public class MonoTableLayoutColumnStyleCollection : MonoTableLayoutStyleCollection
	{
		/// <summary>
		/// With no owner, null is passed to the base collection.
		/// </summary>
		internal MonoTableLayoutColumnStyleCollection() : base(null)
		{
		}

		internal MonoTableLayoutColumnStyleCollection(IMonoArrangedElement Owner) : base(Owner)
		{
		}

		internal override string PropertyName => MonoPropertyNames.ColumnStyles;

		public int Add(MonoColumnStyle columnStyle)
		{
			// Returns whatever index the base IList.Add returns.
			return ((System.Collections.IList)this).Add(columnStyle);
		}

		public bool Contains(MonoColumnStyle columnStyle)
		{
			return ((System.Collections.IList)this).Contains(columnStyle);
		}

		public int IndexOf(MonoColumnStyle columnStyle)
		{
			return ((System.Collections.IList)this).IndexOf(columnStyle);
		}

		public void Insert(int index, MonoColumnStyle columnStyle)
		{
			((System.Collections.IList)this).Insert(index, columnStyle);
		}

		public void Remove(MonoColumnStyle columnStyle)
		{
			((System.Collections.IList)this).Remove(columnStyle);
		}
	}
}
