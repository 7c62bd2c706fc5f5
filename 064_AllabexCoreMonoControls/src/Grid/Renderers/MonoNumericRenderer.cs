using Gdk;
using Gtk;
using Allabex.Core.MonoControls.Grid.Renderers;
using Key = Gdk.Key;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// MonoNumericRenderer
	/// </summary>
	public class MonoNumericRenderer : MonoTextCellRenderer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MonoNumericRenderer"/> class.
		/// </summary>
		/// <param name="column">The column.</param>
		public MonoNumericRenderer(MonoGridColumn column)
			: base(column) { }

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
			// Only a GridCellContainer editor is searched. The key filter is hooked to the first
			// Entry among its box's children, and any other editable is returned unchanged.
			CellEditable editable = base.StartEditing(evnt, widget, path, backgroundArea, cellArea, flags);
			if (editable is GridCellContainer)
			{
				var container = (GridCellContainer)editable;
				var bin = (Bin)container.Box;
				var vBox = (Container)bin.Child;
				if (vBox != null)
				{
					foreach (object obj in vBox.AllChildren)
					{
						if (obj is Entry)
						{
							var entry = obj as Entry;
							entry.KeyPressEvent += NumericRendererKeyPressEvent;
							break;
						}
					}
				}
			}
			return editable;
		}

		/// <summary>
		/// ConnectBefore makes this run before the entry's default handling, so setting RetVal to
		/// true swallows the key.
		/// </summary>
		[GLib.ConnectBefore]
		private static void NumericRendererKeyPressEvent(object o, KeyPressEventArgs args)
		{
			// Only main-row and keypad digits, minus, comma, Left, Right and BackSpace pass
			// through. Every other key, including Delete and Tab, is swallowed.
			if ((args.Event.Key >= Key.Key_0 && args.Event.Key <= Key.Key_9)
				|| (args.Event.Key >= Key.KP_0 && args.Event.Key <= Key.KP_9)) { }	// digits
			else
				switch (args.Event.Key)
				{
					case Key.minus: // minus
					case Key.comma: // comma
					case Key.Left:
					case Key.Right:
					case Key.BackSpace:
						break;
					default:
						args.RetVal = true;
						break;
				}
		}
	}
}
