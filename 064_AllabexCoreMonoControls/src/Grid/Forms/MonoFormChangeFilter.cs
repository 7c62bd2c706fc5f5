/*
 * Popup where the user picks the filter operator for one grid column header. Numeric column types
 * get five comparison operators; other types get three text-matching ones. Each row holds an icon,
 * a caption and a MonoFilterType. When the popup is built, the row that matches the header's
 * current FilterType is selected. Picking a different row writes that type to the header and
 * closes the popup. ShowAll grabs the pointer and keyboard, and PopDown releases them.
 */
using Gtk;

namespace Allabex.Core.MonoControls.Grid.Forms
{
    public class MonoFormChangeFilter : Window
	{
		private readonly ScrolledWindow m_window;
		private readonly TreeView m_treeView;
		private readonly ListStore m_listStore;
		private readonly MonoColumnHeader m_header;

		/// <summary>
		/// 0 is GDK's "current time" value, so each grab and ungrab uses the time of the call.
		/// </summary>
		private const uint CurrentTime = 0;

		public MonoFormChangeFilter (MonoColumnHeader header) : base (WindowType.Popup)
		{
			Decorated = false;
			TypeHint = Gdk.WindowTypeHint.Tooltip;
			SkipPagerHint = true;
			SkipTaskbarHint = true;
			FocusOnMap = false;
			AppPaintable = true;			
			m_header = header;

            // Store columns: 0 is the icon, 1 the caption and 2 the MonoFilterType that
            // ForeachFunc and SelectionChanged read.
            m_listStore = new ListStore(typeof (Gdk.Pixbuf), typeof (string), typeof (MonoFilterType));

            try 
			{
                if (Allabex.Core.MonoControls.Shared.Utils.IsNumeric(header.Column.Type))
				{
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_Equals.png"), "Равно", MonoFilterType.Equals);
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_GreaterThan.png"), "Больше", MonoFilterType.GreaterThan);
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_GreaterThanOrEqualTo.png"), "Больше или равно", MonoFilterType.GreaterThanOrEqualTo);
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_LessThan.png"), "Меньше", MonoFilterType.LessThan);
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_LessThanOrEqualTo.png"), "Меньше или равно", MonoFilterType.LessThanOrEqualTo);
				}
				else
				{
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_Contains.png"), "Содержит", MonoFilterType.Contains);
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_StartsWith.png"), "Начинается с", MonoFilterType.StartsWith);
					m_listStore.AppendValues(Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.FilterOp_EndsWith.png"), "Заканчивается на", MonoFilterType.EndsWith);
				}				
			}
			catch (System.Exception) 
			{
				// If any icon resource fails to load, the constructor returns here. The tree view,
				// scrolled window and handlers are then never created, and the window has no
				// content.
				return;
			}
			
			m_treeView = new TreeView(m_listStore) { HeadersVisible = false }; 
			
			// This preselection runs before Selection.Changed is subscribed, so selecting the
			// current type does not write to the header or close the popup.
			m_listStore.Foreach (ForeachFunc);

			m_treeView.Selection.Changed += SelectionChanged;

			var column = new TreeViewColumn();

			var renderer1 = new CellRendererPixbuf();
			var renderer2 = new CellRendererText();

			column.PackStart (renderer1, true);
			column.PackStart (renderer2, true);

			column.AddAttribute (renderer1, "pixbuf", 0);
			column.AddAttribute (renderer2, "text", 1);

			m_treeView.AppendColumn (column);

            m_window = new ScrolledWindow {m_treeView};
            m_window.ShadowType = ShadowType.EtchedIn;
			Add (m_window);
			SetSizeRequest (145, 170);

			ButtonPressEvent += OnButtonPressed;
		}
		
		/// <summary>
		/// Returning true stops Foreach at the first row whose type matches the header.
		/// </summary>
		private bool ForeachFunc (TreeModel model, TreePath path, TreeIter iter)
		{
			if (m_header.FilterType == (MonoFilterType) model.GetValue (iter, 2))
			{
				m_treeView.Selection.SelectIter (iter);
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Declared with new, so it hides Widget.ShowAll. Only calls made through a
		/// MonoFormChangeFilter reference get the focus and grabs.
		/// </summary>
		public new void ShowAll ()
		{
			base.ShowAll();
			GrabFocus ();
			Grab.Add (this);
			
			var grabStatus = Gdk.Pointer.Grab (GdkWindow, true, Gdk.EventMask.PointerMotionMask | Gdk.EventMask.ButtonPressMask | Gdk.EventMask.ButtonReleaseMask, null, null, CurrentTime);
			
			// If the pointer grab or the keyboard grab fails, the GTK grab is removed and the
			// popup is hidden instead of staying open without input.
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

		private void SelectionChanged (object sender, System.EventArgs e)
		{
			var paths = m_treeView.Selection.GetSelectedRows ();

			// Acts only when exactly one row is selected; a cleared selection gives zero paths and
			// is ignored.
			if (paths.Length == 1)
			{
				TreeIter iter;
				m_listStore.GetIter (out iter, paths[0]);
				var value = m_listStore.GetValue (iter, 2);

				// Picking the type that is already set leaves the header unchanged and the popup
				// open.
				if ((MonoFilterType)value != m_header.FilterType)
				{
					m_header.FilterType = (MonoFilterType) value;
					PopDown ();
				}					
			}						
		}
	}

}
