using System;
using System.Collections;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A control that shows a list of items and has a selected one; the items may come from a
	/// data source (shown through DisplayMember, valued through ValueMember).
	/// </summary>
	public abstract class MonoListControl : MonoControl
	{
		private static readonly object EVENT_DATASOURCECHANGED = new object();
		private static readonly object EVENT_SELECTEDVALUECHANGED = new object();
		private static readonly object EVENT_SELECTEDINDEXCHANGED = new object();

		private object dataSource;
		private MonoCurrencyManager dataManager;
		private string displayMember = string.Empty;
		private string valueMember = string.Empty;

		public event EventHandler DataSourceChanged
		{
			add { Events.AddHandler(EVENT_DATASOURCECHANGED, value); }
			remove { Events.RemoveHandler(EVENT_DATASOURCECHANGED, value); }
		}

		public event EventHandler SelectedValueChanged
		{
			add { Events.AddHandler(EVENT_SELECTEDVALUECHANGED, value); }
			remove { Events.RemoveHandler(EVENT_SELECTEDVALUECHANGED, value); }
		}

		public event EventHandler SelectedIndexChanged
		{
			add { Events.AddHandler(EVENT_SELECTEDINDEXCHANGED, value); }
			remove { Events.RemoveHandler(EVENT_SELECTEDINDEXCHANGED, value); }
		}

		public abstract int SelectedIndex { get; set; }

		/// <summary>
		/// The list (IList or IListSource) the items come from, or null.
		/// </summary>
		[DefaultValue(null)]
		public object DataSource
		{
			get { return this.dataSource; }
			set
			{
				if (value != null && !(value is IList) && !(value is IListSource))
					throw new ArgumentException("DataSource must be an IList or an IListSource.", "value");

				if (this.dataSource == value)
					return;

				this.dataSource = value;
				this.dataManager = null;
				if (value != null)
				{
					MonoBindingContext context = this.BindingContext ?? new MonoBindingContext();
					this.dataManager = context[value] as MonoCurrencyManager;
				}

				this.OnDataSourceChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// The property of the items shown as their text.
		/// </summary>
		[DefaultValue("")]
		public string DisplayMember
		{
			get { return this.displayMember; }
			set
			{
				this.displayMember = value ?? string.Empty;
				this.RefreshItems();
			}
		}

		/// <summary>
		/// The property of the items used as their value.
		/// </summary>
		[DefaultValue("")]
		public string ValueMember
		{
			get { return this.valueMember; }
			set { this.valueMember = value ?? string.Empty; }
		}

		/// <summary>
		/// The manager of the data source's list, or null.
		/// </summary>
		protected MonoCurrencyManager DataManager
		{
			get { return this.dataManager; }
		}

		/// <summary>
		/// The text shown for an item: its DisplayMember property when set, else the item itself.
		/// </summary>
		public string GetItemText(object item)
		{
			if (item == null)
				return string.Empty;

			if (this.displayMember.Length > 0)
			{
				PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(this.displayMember, true);
				if (property != null)
					item = property.GetValue(item);
			}

			return Convert.ToString(item) ?? string.Empty;
		}

		/// <summary>
		/// Shows the item at the index again.
		/// </summary>
		protected abstract void RefreshItem(int index);

		/// <summary>
		/// Replaces the items shown.
		/// </summary>
		protected virtual void SetItemsCore(IList items)
		{
		}

		/// <summary>
		/// Shows all the items again.
		/// </summary>
		protected virtual void RefreshItems()
		{
		}

		/// <summary>
		/// Called when the data source of the list changed.
		/// </summary>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_DATASOURCECHANGED];
			if (handler != null)
				handler(this, e);
		}

		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_SELECTEDVALUECHANGED];
			if (handler != null)
				handler(this, e);
		}

		protected internal virtual void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_SELECTEDINDEXCHANGED];
			if (handler != null)
				handler(this, e);

			this.OnSelectedValueChanged(e);
		}
	}
}
