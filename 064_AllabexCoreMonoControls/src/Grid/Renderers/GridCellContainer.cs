using System;
using Gtk;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// The editing widget a grid cell renderer returns from StartEditing: it holds the real
	/// editor (entry, combo, date editor, filter box) and tells the tree view when editing is
	/// done. The editor finds it through its Data["CellContainer"].
	/// </summary>
	public class GridCellContainer : EventBox, CellEditableImplementor, CellEditable
	{
		private readonly Widget m_editor;

		public GridCellContainer(Widget editor)
		{
			m_editor = editor;
			m_editor.Data["CellContainer"] = this;
			Add(m_editor);
			m_editor.KeyPressEvent += OnEditorKeyPress;
			ShowAll();
		}

		/// <summary>
		/// The bin that holds the editor (the container itself).
		/// </summary>
		public Bin Box
		{
			get { return this; }
		}

		public Widget Editor
		{
			get { return m_editor; }
		}

		private CellEditable Native
		{
			get { return CellEditableAdapter.GetObject(this); }
		}

		public event EventHandler EditingDone
		{
			add { Native.EditingDone += value; }
			remove { Native.EditingDone -= value; }
		}

		public event EventHandler WidgetRemoved
		{
			add { Native.WidgetRemoved += value; }
			remove { Native.WidgetRemoved -= value; }
		}

		/// <summary>
		/// Puts the focus on the editor.
		/// </summary>
		public void StartEditing(Gdk.Event evnt)
		{
			m_editor.GrabFocus();
		}

		public void FinishEditing()
		{
			Native.FinishEditing();
		}

		public void RemoveWidget()
		{
			Native.RemoveWidget();
		}

		[GLib.ConnectBefore]
		private void OnEditorKeyPress(object o, KeyPressEventArgs args)
		{
			// Enter ends the editing, Escape too (the tree view drops the edit then).
			if (args.Event.Key == Gdk.Key.Return || args.Event.Key == Gdk.Key.KP_Enter || args.Event.Key == Gdk.Key.Escape)
			{
				FinishEditing();
				RemoveWidget();
				args.RetVal = true;
			}
		}
	}
}
