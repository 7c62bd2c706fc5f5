/*
 * Keeps an ordered list of tool strip items for one strip. What adding and removing do depends on
 * m_itemsCollection. When it is true, Insert first takes the item out of another strip's Items,
 * then stores it, makes this strip its owner and calls OnItemAdded; Remove calls OnItemRemoved and
 * then clears the owner. When it is false, items are only stored. Every add overload, AddRange and
 * IList.Add or Insert go through Insert, and RemoveAt, Clear and IList.Remove go through Remove,
 * so these steps apply on every path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Allabex.Core.MonoControls.Menu
{
	/// <summary>
	/// The items of a tool strip: adding one makes the strip its owner and tells the strip
	/// (which puts it into its GTK menu); removing one does the reverse.
	/// </summary>
	public class MonoToolStripItemCollection : IList
	{
		private readonly MonoToolStrip m_owner;
		/// <summary>
		/// When false, the owner's added and removed notifications are skipped and item owners are
		/// left unchanged.
		/// </summary>
		private readonly bool m_itemsCollection;
		private readonly List<MonoToolStripItem> m_items = new List<MonoToolStripItem>();

		/// <summary>
		/// Uses the internal constructor with itemsCollection false, so the given items keep their
		/// current owner; a null array throws.
		/// </summary>
		public MonoToolStripItemCollection(MonoToolStrip owner, MonoToolStripItem[] value)
			: this(owner, false)
		{
			AddRange(value);
		}

		internal MonoToolStripItemCollection(MonoToolStrip owner, bool itemsCollection)
		{
			m_owner = owner;
			m_itemsCollection = itemsCollection;
		}

		public int Count
		{
			get { return m_items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public MonoToolStripItem this[int index]
		{
			get { return m_items[index]; }
		}

		/// <summary>
		/// The first item with the name, or null.
		/// </summary>
		public MonoToolStripItem this[string key]
		{
			get
			{
				foreach (MonoToolStripItem item in m_items)
				{
					if (string.Equals(item.Name, key, StringComparison.OrdinalIgnoreCase))
						return item;
				}

				return null;
			}
		}

		public MonoToolStripItem Add(string text)
		{
			return Add(text, null, null);
		}

		public MonoToolStripItem Add(Image image)
		{
			return Add(null, image, null);
		}

		public MonoToolStripItem Add(string text, Image image)
		{
			return Add(text, image, null);
		}

		public MonoToolStripItem Add(string text, Image image, EventHandler onClick)
		{
			// The strip creates the item, so its kind is up to the owner; it is then added like
			// any other item.
			MonoToolStripItem item = m_owner.CreateDefaultItem(text, image, onClick);
			Add(item);
			return item;
		}

		public int Add(MonoToolStripItem value)
		{
			Insert(m_items.Count, value);
			// The item was appended, so its index is the old count: with 3 items it lands at index
			// 3, which is Count - 1.
			return m_items.Count - 1;
		}

		public void AddRange(MonoToolStripItem[] toolStripItems)
		{
			if (toolStripItems == null)
				throw new ArgumentNullException("toolStripItems");

			foreach (MonoToolStripItem item in toolStripItems)
				Add(item);
		}

		public void AddRange(MonoToolStripItemCollection toolStripItems)
		{
			if (toolStripItems == null)
				throw new ArgumentNullException("toolStripItems");

			// Iterates a copy because, if the source is another strip's items collection, each
			// Insert removes the item from the source list.
			foreach (MonoToolStripItem item in toolStripItems.m_items.ToArray())
				Add(item);
		}

		public void Insert(int index, MonoToolStripItem value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			// An item belongs to one strip: it leaves its old one first.
			if (m_itemsCollection && value.Owner != null && value.Owner != m_owner)
				value.Owner.Items.Remove(value);

			// index must be from 0 to Count. An item already in this collection has this strip as
			// owner, so it is not removed and gets added a second time.
			m_items.Insert(index, value);

			if (m_itemsCollection)
			{
				value.SetOwner(m_owner);
				m_owner.OnItemAdded(new ToolStripItemEventArgs(value));
			}
		}

		public void Remove(MonoToolStripItem value)
		{
			// An item not in the list is ignored, and no event fires; for duplicates only the
			// first occurrence goes.
			if (!m_items.Remove(value))
				return;

			if (m_itemsCollection)
			{
				// The item still names this strip as owner when the event fires.
				m_owner.OnItemRemoved(new ToolStripItemEventArgs(value));
				value.SetOwner(null);
			}
		}

		public void RemoveAt(int index)
		{
			Remove(m_items[index]);
		}

		public void Clear()
		{
			// Works on a copy since each Remove shrinks m_items.
			foreach (MonoToolStripItem item in m_items.ToArray())
				Remove(item);
		}

		public bool Contains(MonoToolStripItem value)
		{
			return m_items.Contains(value);
		}

		public int IndexOf(MonoToolStripItem value)
		{
			return m_items.IndexOf(value);
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		object IList.this[int index]
		{
			get { return m_items[index]; }
			// Items cannot be replaced by index; use RemoveAt and Insert.
			set { throw new NotSupportedException(); }
		}

		bool IList.IsFixedSize { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }

		int IList.Add(object value)
		{
			// A non-item throws InvalidCastException, and null throws ArgumentNullException in
			// Insert.
			return Add((MonoToolStripItem)value);
		}

		bool IList.Contains(object value)
		{
			// Objects of another type become null, which Insert never stores, so the result is
			// false; IndexOf gives -1 and Remove does nothing.
			return Contains(value as MonoToolStripItem);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as MonoToolStripItem);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (MonoToolStripItem)value);
		}

		void IList.Remove(object value)
		{
			Remove(value as MonoToolStripItem);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)m_items).CopyTo(array, index);
		}
	}
}
