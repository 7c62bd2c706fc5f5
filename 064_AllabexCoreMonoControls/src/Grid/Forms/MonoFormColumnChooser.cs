/*
 * Popup that lists the grid's columns by header caption, with an optional check box that shows or
 * hides each column's header. Rows hold MonoGridColumn references. One cell data function fills
 * both renderers from the column's Header when a row is drawn, so the list follows Header.Visible
 * and Header.Caption. Showing and closing use the same pointer and keyboard grab pattern as the
 * filter popup.
 */
using System.Linq;
using Gtk;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Grid.Forms
{
    public class MonoFormColumnChooser : Window
	{
		private readonly ScrolledWindow m_window;
		private readonly TreeView m_treeView;
		private readonly ListStore m_listStore;
		private readonly MonoGridControl m_grid;

		private const uint CurrentTime = 0;

		public MonoFormColumnChooser (MonoGridControl grid, bool showCheck, string headerText) : base (WindowType.Popup)
		{
			Decorated = false;
			TypeHint = Gdk.WindowTypeHint.Tooltip;
			SkipPagerHint = true;
			SkipTaskbarHint = true;
			FocusOnMap = false;
			AppPaintable = true;
			m_grid = grid;
            m_listStore = new ListStore(typeof(MonoGridColumn));


            // Columns marked ExcludeFromColumnChooser are left out of the store. FilterFunction
            // hides any row whose column carries the flag when the filter is evaluated.
            foreach (var column in m_grid.Columns.Cast<MonoGridColumn>().Where(column => !column.ExcludeFromColumnChooser)) 
			{
				m_listStore.AppendValues (column);
			}

			// The view is bound to the filter, not to m_listStore, so the rows shown depend on
			// FilterFunction.
			var filter = new TreeModelFilter (m_listStore, null) { VisibleFunc = FilterFunction };			

			m_treeView = new TreeView (filter);			

			var column1 = new TreeViewColumn {Title = headerText};

			// When showCheck is false the check box is hidden, and the popup is only a list of
			// captions.
			var toggleRenderer = new CellRendererToggle { Visible = showCheck };
			toggleRenderer.Toggled += RendererToggled;

			var textRenderer = new CellRendererText();

			column1.PackStart (toggleRenderer, true);
			column1.PackStart (textRenderer, true);

			column1.SetCellDataFunc (toggleRenderer, DataFunction);
			column1.SetCellDataFunc (textRenderer, DataFunction);

			m_treeView.AppendColumn (column1);

            m_window = new ScrolledWindow {m_treeView};
            m_window.ShadowType = ShadowType.EtchedIn;
            Add (m_window);
			SetSizeRequest (145, 170);

			ButtonPressEvent += OnButtonPressed;
		}

		private static bool FilterFunction (TreeModel model, TreeIter iter)
		{
			var column = (MonoGridColumn) model.GetValue (iter, 0);
			
			if (column.ExcludeFromColumnChooser)
				return false;
			
			return true;
		}

		public new void ShowAll ()
		{
			base.ShowAll();
			GrabFocus ();
			Grab.Add (this);

			var grabStatus = Gdk.Pointer.Grab (GdkWindow, true, Gdk.EventMask.PointerMotionMask | Gdk.EventMask.ButtonPressMask | Gdk.EventMask.ButtonReleaseMask, null, null, CurrentTime);
			if (grabStatus == Gdk.GrabStatus.Success)
			{
				grabStatus = Gdk.Keyboard.Grab (GdkWindow, true, CurrentTime);
				
				if (grabStatus != Gdk.GrabStatus.Success) 
				{
					Grab.Remove (this);
					Hide ();
				}
			} 
			else 
			{
				Grab.Remove (this);
				Hide ();
			}
		}

		private void OnButtonPressed (object o, ButtonPressEventArgs args)
		{
			PopDown ();			
		}

		public void PopDown ()
		{
			Grab.Remove (this);
			Gdk.Pointer.Ungrab (CurrentTime);
			Gdk.Keyboard.Ungrab (CurrentTime);
			Hide ();
		}

		private void RendererToggled (object sender, ToggledArgs args)
		{
			TreeIter iter;
			// The view's path is looked up in m_listStore. It names the same row as in the
			// filtered view only as long as the filter hides no rows.
			m_listStore.GetIter (out iter, new TreePath (args.Path));
			var val = m_listStore.GetValue(iter, 0);

			if (val is MonoGridColumn) 
			{
				var column = (MonoGridColumn) val;
				var toggle = (CellRendererToggle)sender;
				// The new state is the inverse of the renderer's Active value, which DataFunction
				// last set from Header.Visible; the header is then updated to match.
				var visible = !toggle.Active;
				toggle.Active = visible;
				column.Header.Visible = visible;
			}
		}

		/// <summary>
		/// Shared by both renderers, it picks what to set by the cell's type: Visible for the check
		/// box and Caption for the text.
		/// </summary>
		private static void DataFunction (TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var val = model.GetValue (iter, 0);

			if (val is MonoGridColumn) 
			{
				var col = (MonoGridColumn) val;

				if (cell is CellRendererToggle) {
					((CellRendererToggle)cell).Active = col.Header.Visible;
				}
				
				if (cell is CellRendererText) {
					((CellRendererText)cell).Text = col.Header.Caption;
				}
			}
		}		
	}

}
