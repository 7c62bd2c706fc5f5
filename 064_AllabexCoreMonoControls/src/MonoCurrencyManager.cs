using System;
using System.Collections;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The binding manager of a list: it keeps the position of the current item and follows the
	/// changes of an IBindingList.
	/// </summary>
	public class MonoCurrencyManager : MonoBindingManagerBase
	{
		private readonly IList list;
		private int position;

		/// <summary>
		/// Raised when an item of the list changed (ListChangedType.ItemChanged).
		/// </summary>
		public event ItemChangedEventHandler ItemChanged;

		/// <summary>
		/// Raised when the list changed.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		internal MonoCurrencyManager(IList list)
		{
			if (list == null)
				throw new ArgumentNullException("list");

			this.list = list;
			this.position = list.Count > 0 ? 0 : -1;

			IBindingList bindingList = list as IBindingList;
			if (bindingList != null && bindingList.SupportsChangeNotification)
				bindingList.ListChanged += this.OnListChanged;
		}

		public IList List
		{
			get { return this.list; }
		}

		/// <summary>
		/// The item of the list at the index.
		/// </summary>
		public object this[int index]
		{
			get { return this.list[index]; }
		}

		public override int Count
		{
			get { return this.list.Count; }
		}

		public override object Current
		{
			get
			{
				if (this.position < 0 || this.position >= this.list.Count)
					throw new IndexOutOfRangeException();

				return this.list[this.position];
			}
		}

		public override int Position
		{
			get { return this.position; }
			set
			{
				if (this.list.Count == 0)
					return;

				int newPosition = Math.Max(0, Math.Min(value, this.list.Count - 1));
				if (newPosition == this.position)
					return;

				this.EndCurrentEdit();
				this.position = newPosition;
				this.OnPositionChanged(EventArgs.Empty);
				this.OnCurrentChanged(EventArgs.Empty);
			}
		}

		public override PropertyDescriptorCollection GetItemProperties()
		{
			ITypedList typedList = this.list as ITypedList;
			if (typedList != null)
				return typedList.GetItemProperties(null);

			if (this.list.Count > 0 && this.list[0] != null)
				return TypeDescriptor.GetProperties(this.list[0]);

			Type listType = this.list.GetType();
			PropertyInfoIndexer indexer = new PropertyInfoIndexer(listType);
			return indexer.ItemType != null ? TypeDescriptor.GetProperties(indexer.ItemType) : new PropertyDescriptorCollection(null);
		}

		/// <summary>
		/// Reads the list again into the attached controls.
		/// </summary>
		public void Refresh()
		{
			if (this.position >= this.list.Count)
				this.position = this.list.Count - 1;

			this.OnCurrentChanged(EventArgs.Empty);
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (this.position >= this.list.Count)
				this.position = this.list.Count - 1;
			else if (this.position < 0 && this.list.Count > 0)
				this.position = 0;

			if (this.ListChanged != null)
				this.ListChanged(this, e);

			if (e.ListChangedType == ListChangedType.ItemChanged)
			{
				if (this.ItemChanged != null)
					this.ItemChanged(this, new MonoItemChangedEventArgs(e.NewIndex));

				if (e.NewIndex == this.position)
					this.OnCurrentItemChanged(EventArgs.Empty);
			}
			else
			{
				if (this.ItemChanged != null)
					this.ItemChanged(this, new MonoItemChangedEventArgs(-1));

				this.OnCurrentChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Finds the item type of a list type from its typed indexer.
		/// </summary>
		private struct PropertyInfoIndexer
		{
			public readonly Type ItemType;

			public PropertyInfoIndexer(Type listType)
			{
				this.ItemType = null;
				foreach (System.Reflection.PropertyInfo property in listType.GetProperties())
				{
					if (property.GetIndexParameters().Length == 1 && property.PropertyType != typeof(object))
					{
						this.ItemType = property.PropertyType;
						break;
					}
				}
			}
		}
	}
}
