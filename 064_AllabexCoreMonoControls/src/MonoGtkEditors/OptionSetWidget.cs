using System;
using System.Collections.ObjectModel;
using Gtk;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// A group of radio buttons, one per item; choosing one sets SelectedIndex and raises
	/// StateChanged.
	/// </summary>
	public class OptionSetWidget : Gtk.EventBox
	{
		private readonly VBox m_box = new VBox(false, 2);
		private readonly ItemCollection m_items;
		private int m_selectedIndex = -1;
		private bool m_updating;

		/// <summary>
		/// Raised when another item is chosen.
		/// </summary>
		public new event StateChangedHandler StateChanged;

		public OptionSetWidget()
		{
			m_items = new ItemCollection(this);
			Add(m_box);
		}

		public Collection<ValueListItem> Items
		{
			get { return m_items; }
		}

		/// <summary>
		/// The index of the chosen item, or -1.
		/// </summary>
		public int SelectedIndex
		{
			get { return m_selectedIndex; }
			set
			{
				if (value < -1 || value >= m_items.Count)
					throw new ArgumentOutOfRangeException("value");

				m_selectedIndex = value;

				m_updating = true;
				try
				{
					int i = 0;
					foreach (Widget child in m_box.Children)
						((RadioButton)child).Active = i++ == value;
				}
				finally
				{
					m_updating = false;
				}
			}
		}

		/// <summary>
		/// The chosen item, or null.
		/// </summary>
		public ValueListItem SelectedItem
		{
			get { return m_selectedIndex < 0 ? null : m_items[m_selectedIndex]; }
		}

		private void Rebuild()
		{
			foreach (Widget child in m_box.Children)
			{
				m_box.Remove(child);
				child.Destroy();
			}

			RadioButton group = null;
			for (int i = 0; i < m_items.Count; i++)
			{
				RadioButton button = new RadioButton(group, m_items[i].DisplayText ?? Convert.ToString(m_items[i].DataValue));
				if (group == null)
					group = button;

				int index = i;
				button.Toggled += (o, e) =>
				{
					if (m_updating || !((RadioButton)o).Active)
						return;

					m_selectedIndex = index;
					if (StateChanged != null)
						StateChanged(this, new StateChangedArgs());
				};
				m_box.PackStart(button, false, false, 0);
			}

			if (m_selectedIndex >= m_items.Count)
				m_selectedIndex = -1;

			// A new group starts with its first button on; that matches no choice yet.
			SelectedIndex = m_selectedIndex < 0 && m_items.Count > 0 ? -1 : m_selectedIndex;
			if (m_selectedIndex < 0 && group != null)
			{
				m_updating = true;
				RadioButton none = new RadioButton(group);
				none.Active = true;
				m_updating = false;
			}

			m_box.ShowAll();
		}

		/// <summary>
		/// An item of the option set: the value and the text shown.
		/// </summary>
		public class ValueListItem
		{
			public ValueListItem(object dataValue, string displayText)
			{
				DataValue = dataValue;
				DisplayText = displayText;
			}

			public object DataValue { get; private set; }
			public string DisplayText { get; private set; }
		}

		private class ItemCollection : Collection<ValueListItem>
		{
			private readonly OptionSetWidget m_owner;

			public ItemCollection(OptionSetWidget owner)
			{
				m_owner = owner;
			}

			protected override void InsertItem(int index, ValueListItem item)
			{
				base.InsertItem(index, item);
				m_owner.Rebuild();
			}

			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);
				m_owner.Rebuild();
			}

			protected override void SetItem(int index, ValueListItem item)
			{
				base.SetItem(index, item);
				m_owner.Rebuild();
			}

			protected override void ClearItems()
			{
				base.ClearItems();
				m_owner.Rebuild();
			}
		}
	}
}
