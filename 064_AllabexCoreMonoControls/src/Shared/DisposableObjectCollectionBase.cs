using System;
using System.Collections;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// A collection of objects kept in an ArrayList (List), created with InitialCapacity on first
	/// use.
	/// </summary>
	[Serializable]
	public abstract class DisposableObjectCollectionBase : SubObjectBase, ICollection
	{
		private ArrayList list;

		/// <summary>
		/// The capacity the list starts with.
		/// </summary>
		protected virtual int InitialCapacity
		{
			get { return 5; }
		}

		/// <summary>
		/// The items.
		/// </summary>
		protected ArrayList List
		{
			get
			{
				if (this.list == null)
					this.list = new ArrayList(Math.Max(0, this.InitialCapacity));

				return this.list;
			}
		}

		/// <summary>
		/// The number of items.
		/// </summary>
		[Browsable(false)]
		public virtual int Count
		{
			get { return this.list == null ? 0 : this.list.Count; }
		}

		/// <summary>
		/// True when the collection can't be changed through its public members.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		[Browsable(false)]
		public bool IsSynchronized
		{
			get { return false; }
		}

		[Browsable(false)]
		public object SyncRoot
		{
			get { return this.List.SyncRoot; }
		}

		/// <summary>
		/// The items as an array (see CreateArray); the setter is for collections that allow it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object[] All
		{
			get
			{
				object[] array = this.CreateArray();
				this.CopyTo(array, 0);
				return array;
			}
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Allocates the array that All fills.
		/// </summary>
		protected virtual object[] CreateArray()
		{
			return new object[this.Count];
		}

		/// <summary>
		/// The item at the index.
		/// </summary>
		public virtual object GetItem(int index)
		{
			return this.List[index];
		}

		public virtual void CopyTo(Array array, int index)
		{
			for (int i = 0; i < this.Count; i++)
				array.SetValue(this.GetItem(i), index + i);
		}

		public virtual int IndexOf(object value)
		{
			return this.List.IndexOf(value);
		}

		public virtual bool Contains(object value)
		{
			return this.List.Contains(value);
		}

		public IEnumerator GetEnumerator()
		{
			return new DisposableObjectEnumeratorBase(this);
		}

		protected override void OnDispose()
		{
			if (this.list != null)
				this.list.Clear();

			base.OnDispose();
		}
	}
}
