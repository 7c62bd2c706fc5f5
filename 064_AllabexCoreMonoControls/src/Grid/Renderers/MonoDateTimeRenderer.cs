using System;
using Gdk;
using GLib;
using Gtk;
using Allabex.Core.MonoControls.Grid;
using Color = Gdk.Color;
using Object = GLib.Object;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// MonoDateTimeRenderer
	/// </summary>
	public class MonoDateTimeRenderer : MonoTextCellRenderer
	{
		/// <summary>
		/// DateTimeRendererChangedHandler
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public delegate void DateTimeRendererChangedHandler(object sender, DateTimeRendererChangedEventArgs args);

		/// <summary>
		/// This holds the path of the cell being edited. It is reported with every date change, so
		/// it always belongs to the editor created most recently.
		/// </summary>
		private string m_editingPath = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="MonoDateTimeRenderer"/> class.
		/// </summary>
		/// <param name="column">The column.</param>
		public MonoDateTimeRenderer(MonoGridColumn column)
			: base(column) { }

		/// <summary>
		/// Changed
		/// </summary>
		public new event DateTimeRendererChangedHandler Changed;

		/// <summary>
		/// StartEditing
		/// </summary>
		/// <param name="evnt">The evnt.</param>
		/// <param name="widget">The widget.</param>
		/// <param name="path">The path.</param>
		/// <param name="backgroundArea">The background area.</param>
		/// <param name="cellArea">The cell area.</param>
		/// <param name="flags">The flags.</param>
		/// <returns></returns>
		public override CellEditable StartEditing(Event evnt, Widget widget, string path, Rectangle backgroundArea, Rectangle cellArea, CellRendererState flags)
		{
			// The path is stored before the editor is created and hooked. Any DateChanged raised
			// by this editor then reports this cell's path.
			m_editingPath = path;
			CellDateTimeEditor editor = new CellDateTimeEditor { Text = Text };
			editor.DateChanged += EditorDateChanged;
			editor.ShowAll();
			return new GridCellContainer(editor);
		}

		private void EditorDateChanged(object sender, EventArgs e)
		{
			// Value parses the entry text. If the text cannot be parsed, it falls back to the last
			// date assigned to Value.
			var datetime = ((CellDateTimeEditor)sender).Value;
			if (Changed != null) Changed(this, new DateTimeRendererChangedEventArgs(m_editingPath, datetime));
		}
	}

	/// <summary>
	/// DateTimeRendererChangedEventArgs
	/// </summary>
	public class DateTimeRendererChangedEventArgs : EventArgs
	{
		private readonly string m_path;
		private readonly DateTime m_newDate;

		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeRendererChangedEventArgs"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="newDate">The new date.</param>
		public DateTimeRendererChangedEventArgs(string path, DateTime newDate)
		{
			m_path = path;
			m_newDate = newDate;
		}

		/// <summary>
		/// Gets the path.
		/// </summary>
		public string Path
		{
			get { return m_path; }
		}
		
		/// <summary>
		/// Gets the date.
		/// </summary>
		public DateTime Date
		{
			get { return m_newDate; }
		}
	}
}
