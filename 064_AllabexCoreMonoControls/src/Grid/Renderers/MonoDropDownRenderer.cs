using System;
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// MonoDropDownRenderer
	/// </summary>
	public class MonoDropDownRenderer : MonoTextCellRenderer
	{
		/// <summary>
		/// This is null until Values is set. StartEditing then falls back to the
		/// current text as the only choice.
		/// </summary>
		private string[] m_values;

		private string m_path;

		private ComboBox combo;

		/// <summary>
		/// Initializes a new instance of the <see cref="MonoDropDownRenderer"/> class.
		/// </summary>
		/// <param name="column">The column.</param>
		public MonoDropDownRenderer(MonoGridColumn column)
			: base(column) { }

		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		public string[] Values
		{
			get { return m_values; }
			set
			{
				// Null is ignored and the previous list kept. Items are appended to an existing
				// combo without clearing it, so a set during editing adds to its entries.
				if (value != null)
				{
					m_values = value;
					if (combo != null)
						foreach (var val in value)
						{
							combo.AppendText(val);
						}
				}
			}
		}

		/// <summary>
		/// Occurs when [changed].
		/// </summary>
		public new event ComboSelectionChangedHandler Changed;

		/// <summary>
		/// StartEditing
		/// </summary>
		/// <param name="ev">The ev.</param>
		/// <param name="widget">The widget.</param>
		/// <param name="path">The path.</param>
		/// <param name="backgroundArea">The background area.</param>
		/// <param name="cellArea">The cell area.</param>
		/// <param name="flags">The flags.</param>
		/// <returns></returns>
		public override CellEditable StartEditing(Event ev, Widget widget, string path, Rectangle backgroundArea, Rectangle cellArea, CellRendererState flags)
		{
			m_path = path;
			string[] values = m_values;
			if (values == null)
			{
				values = new[] { Text };
			}
			// A new combo is built for every edit, and the field keeps only the latest one.
			combo = ComboBox.NewText();
			foreach (string val in values) combo.AppendText(val);
			// Selects the entry matching the current text. If the text is not in the list, IndexOf
			// returns -1 and nothing is selected.
			combo.Active = Array.IndexOf(values, Text);
			combo.Changed += SelectionChanged;
			return new GridCellContainer(combo);
		}

		private void SelectionChanged(object s, EventArgs a)
		{
			var cmb = (ComboBox)s;
			// Active is -1 and ActiveText may be null when nothing is selected.
			if (Changed != null) Changed(this, new ComboSelectionChangedArgs(m_path, cmb.Active, cmb.ActiveText));
		}
	}

	/// <summary>
	/// ComboSelectionChangedArgs
	/// </summary>
	public class ComboSelectionChangedArgs : EventArgs
	{
		private readonly string m_path;
		private readonly int m_active;
		private readonly string m_activeText;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboSelectionChangedArgs"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="active">The active.</param>
		/// <param name="activeText">The active text.</param>
		public ComboSelectionChangedArgs(string path, int active, string activeText)
		{
			m_path = path;
			m_active = active;
			m_activeText = activeText;
		}

		/// <summary>
		/// Path
		/// </summary>
		public string Path
		{
			get { return m_path; }
		}

		/// <summary>
		/// Active
		/// </summary>
		public int Active
		{
			get { return m_active; }
		}

		/// <summary>
		/// ActiveText
		/// </summary>
		public string ActiveText
		{
			get { return m_activeText; }
		}
	}
}
