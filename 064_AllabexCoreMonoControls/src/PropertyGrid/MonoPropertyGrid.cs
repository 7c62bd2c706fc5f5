/*
 * Shows the browsable properties of one object in a Gtk TreeView: Fill rebuilds the store from
 * TypeDescriptor whenever SelectedObject, PropertySort or Refresh asks, and each value cell shows
 * text from the property's type converter. Editing a cell runs the text back through that
 * converter into the property, rewrites the cell from the property's current value and raises
 * PropertyValueChanged. Category header rows carry no descriptor, so each handler that reads a row
 * checks for one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Gtk;

namespace Allabex.Core.MonoControls.PropertyGrid
{
	/// <summary>
	/// Lists the browsable properties of SelectedObject (by category or by name, as PropertySort
	/// says) with their values as text; a value is edited in place and set through the property's
	/// type converter.
	/// </summary>
	public class MonoPropertyGrid : MonoControl
	{
		private static readonly object EVENT_PROPERTYVALUECHANGED = new object();

		/// <summary>
		/// Store columns: 0 display name, 1 value text, 2 the PropertyDescriptor (null on category
		/// rows), 3 whether the value cell can be edited.
		/// </summary>
		private readonly TreeStore m_store = new TreeStore(typeof(string), typeof(string), typeof(object), typeof(bool));
		private readonly TreeView m_view;
		private object m_selectedObject;
		private PropertySort m_propertySort = PropertySort.CategorizedAlphabetical;

		public MonoPropertyGrid()
		{
			m_view = new TreeView(m_store) { HeadersVisible = false, RulesHint = true };

			CellRendererText nameRenderer = new CellRendererText();
			m_view.AppendColumn("Property", nameRenderer, "text", 0);

			CellRendererText valueRenderer = new CellRendererText();
			valueRenderer.Edited += OnValueEdited;
			// The editable attribute is bound to column 3, so only rows of writable properties
			// open an editor.
			TreeViewColumn valueColumn = m_view.AppendColumn("Value", valueRenderer, "text", 1, "editable", 3);
			valueColumn.Expand = true;

			ScrolledWindow scrolled = new ScrolledWindow { ShadowType = ShadowType.In };
			scrolled.SetPolicy(PolicyType.Automatic, PolicyType.Automatic);
			scrolled.Add(m_view);
			Add(scrolled);
		}

		protected override Size DefaultSize
		{
			get { return new Size(130, 130); }
		}

		public event PropertyChangedEventHandler PropertyValueChanged
		{
			add { Events.AddHandler(EVENT_PROPERTYVALUECHANGED, value); }
			remove { Events.RemoveHandler(EVENT_PROPERTYVALUECHANGED, value); }
		}

		/// <summary>
		/// The object whose properties are listed.
		/// </summary>
		public object SelectedObject
		{
			get { return m_selectedObject; }
			set
			{
				// Every assignment refills the grid, even with the same object.
				m_selectedObject = value;
				Fill();
			}
		}

		public PropertySort PropertySort
		{
			get { return m_propertySort; }
			set
			{
				m_propertySort = value;
				Fill();
			}
		}

		/// <summary>
		/// The row selected, or null.
		/// </summary>
		public MonoGridItem SelectedGridItem
		{
			get
			{
				TreeIter iter;
				if (!m_view.Selection.GetSelected(out iter))
					return null;

				// A category row holds null here, so selecting one gives null rather than an item.
				PropertyDescriptor property = m_store.GetValue(iter, 2) as PropertyDescriptor;
				return property == null ? null : new MonoGridItem(property, m_selectedObject);
			}
		}

		/// <summary>
		/// Reads the values again.
		/// </summary>
		public new void Refresh()
		{
			Fill();
			base.Refresh();
		}

		private void Fill()
		{
			m_store.Clear();
			if (m_selectedObject == null)
				return;

			IEnumerable<PropertyDescriptor> properties = TypeDescriptor.GetProperties(m_selectedObject, new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>();
			// NoSort and Categorized keep the order TypeDescriptor returns; the two alphabetical
			// modes sort by display name in the current culture.
			if (m_propertySort == PropertySort.Alphabetical || m_propertySort == PropertySort.CategorizedAlphabetical)
				properties = properties.OrderBy(p => p.DisplayName, StringComparer.CurrentCulture);

			bool categorized = m_propertySort == PropertySort.Categorized || m_propertySort == PropertySort.CategorizedAlphabetical;
			Dictionary<string, TreeIter> categories = new Dictionary<string, TreeIter>();

			foreach (PropertyDescriptor property in properties)
			{
				object[] row = { property.DisplayName, ValueText(property), property, !property.IsReadOnly };
				if (categorized)
				{
					string category = property.Category ?? string.Empty;
					TreeIter parent;
					// A category row is added the first time its category is met, so categories
					// follow their first property: sorted BackColor (Appearance), Height (Layout),
					// Width (Layout) give Appearance first, then Layout.
					if (!categories.TryGetValue(category, out parent))
					{
						parent = m_store.AppendValues(category, string.Empty, null, false);
						categories[category] = parent;
					}

					m_store.AppendValues(parent, row);
				}
				else
				{
					m_store.AppendValues(row);
				}
			}

			m_view.ExpandAll();
		}

		private string ValueText(PropertyDescriptor property)
		{
			try
			{
				object value = property.GetValue(m_selectedObject);
				return property.Converter.ConvertToString(null, CultureInfo.CurrentCulture, value) ?? string.Empty;
			}
			catch (Exception ex)
			{
				// A getter or converter that throws shows its message as the value instead of
				// stopping the fill.
				return ex.Message;
			}
		}

		private void OnValueEdited(object o, EditedArgs args)
		{
			TreeIter iter;
			if (!m_store.GetIterFromString(out iter, args.Path))
				return;

			PropertyDescriptor property = m_store.GetValue(iter, 2) as PropertyDescriptor;
			if (property == null || property.IsReadOnly)
				return;

			try
			{
				// Uses the same culture as ValueText, so the text shown converts back.
				object value = property.Converter.ConvertFromString(null, CultureInfo.CurrentCulture, args.NewText);
				property.SetValue(m_selectedObject, value);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			// The cell is rewritten from the property itself, so a rejected edit shows the old
			// value again and an accepted one shows it as the converter formats it.
			m_store.SetValue(iter, 1, ValueText(property));

			PropertyChangedEventHandler handler = (PropertyChangedEventHandler)Events[EVENT_PROPERTYVALUECHANGED];
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(property.Name));
		}
	}
}
