using System;
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.Grid;
using Exception = System.Exception;
using Key = Gdk.Key;

namespace Allabex.Core.MonoControls.Grid.Renderers
{

	/// <summary>
	/// MonoTextCellRenderer
	/// </summary>
	public class MonoTextCellRenderer : CellRendererText
	{
		private readonly int m_rowHeight;
		private string m_path;
		private Widget m_widget;
		private readonly MonoGridColumn m_column;
		private Button m_editorButton;

		/// <summary>
		/// Initializes a new instance of the <see cref="MonoTextCellRenderer"/> class.
		/// </summary>
		/// <param name="column">The column.</param>
		public MonoTextCellRenderer(MonoGridColumn column)
		{
			m_column = column;
			m_rowHeight = new Entry().SizeRequest().Height;
		}

		/// <summary>
		/// Gets the editor button.
		/// </summary>
		public Button EditorButton
		{
			get
			{
				// The button is created lazily and hidden. NoShowAll keeps ShowAll on the cell box
				// from revealing it until ShowEditorButton clears the flag.
				return m_editorButton ?? (m_editorButton = new Button
				{
					Visible = false,
					NoShowAll = true,
					Relief = ReliefStyle.None
				});
			}
		}

		/// <summary>
		/// Edited
		/// </summary>
		public new event EventHandler<TextEditedArgs> Edited;

		/// <summary>
		/// Editing
		/// </summary>
		public new event EventHandler<TextEditedArgs> Editing;

		/// <summary>
		/// ShowEditorButton
		/// </summary>
		public void ShowEditorButton()
		{
			EditorButton.NoShowAll = false;
			EditorButton.ShowAll();
		}

		/// <summary>
		/// HideEditorButton
		/// </summary>
		public void HideEditorButton()
		{
			EditorButton.NoShowAll = true;
			EditorButton.HideAll();
		}

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="window">The window.</param>
		/// <param name="widget">The widget.</param>
		/// <param name="background_area">The background_area.</param>
		/// <param name="cell_area">The cell_area.</param>
		/// <param name="expose_area">The expose_area.</param>
		/// <param name="flags">The flags.</param>
		protected override void Render(Drawable window, Widget widget, Rectangle background_area, Rectangle cell_area, Rectangle expose_area, CellRendererState flags)
		{
			bool hasFilter = false;
			// A leading "f_" marks a filter cell. The prefix is stripped before drawing and the
			// left padding widened to 22, clearing the icon drawn at X+4 and the separator at
			// X+20.
			if (Text.StartsWith("f_"))
			{
				hasFilter = true;
				Text = Text.Substring(2, Text.Length - 2);
				Xpad = 22;
			}
			else
			{
				Xpad = 5;
			}
			base.Render(window, widget, background_area, cell_area, expose_area, flags);
			// The border is drawn after base rendering, so it sits on top of the cell background.
			using (var gc = new Gdk.GC(window))
			{
				gc.RgbFgColor = new Color(204, 204, 205);
				window.DrawRectangle(gc, false, background_area);
				if (hasFilter)
				{
					gc.RgbFgColor = new Color(155, 213, 255);
					// Without a column, no filter icon or separator is drawn, but the widened
					// padding still applies.
					if (m_column != null)
						using (Pixbuf pixbuf = m_column.Header.PixbufByFilterType())
						{
							window.DrawPixbuf(gc, pixbuf, 0, 0, background_area.X + 4, background_area.Y + 4, pixbuf.Width, pixbuf.Height, RgbDither.None, 0, 0);

							gc.RgbFgColor = new Color(160, 160, 160);
							window.DrawLine(gc, background_area.X + 20, background_area.Y, background_area.X + 20, background_area.Y + background_area.Height);
						}
				}
			}
		}

		/// <summary>
		/// GetSize
		/// </summary>
		/// <param name="widget">The widget.</param>
		/// <param name="cellArea">The cellArea.</param>
		/// <param name="xOffset">The xOffset.</param>
		/// <param name="yOffset">The yOffset.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public override void GetSize(Widget widget, ref Rectangle cellArea, out int xOffset, out int yOffset, out int width, out int height)
		{
			base.GetSize(widget, ref cellArea, out xOffset, out yOffset, out width, out height);
			// The height is fixed at 17, whatever the base measurement returned.
			height = 17;
		}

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
			m_widget = widget;
			// Filter cells get a FilterWidget around the entry. Only plain cells get the editor
			// button.
			var hasFilter = Text.StartsWith("f_");
			if (hasFilter)
			{

				var hBox = new HBox(false, 0);
				var entry = new Entry { Text = !Text.StartsWith("f_") ? Text : Text.Substring(2, Text.Length - 2) };
				entry.SizeAllocated += EntrySizeAllocated;
				entry.KeyPressEvent += ContainerKeyPressEvent;
				entry.Changed += EntryChanged;

				var filterWidget = new FilterWidget(entry);
				if (m_column != null)
					filterWidget.FilterPixbuf = m_column.Header.PixbufByFilterType();

				filterWidget.ShowAll();
				return new GridCellContainer(filterWidget);
			}
			else
			{
				// A MaskEdit/MaskedEdit column edits through its MaskInput.
				var entry = m_column != null && (m_column.Style == MonoGridColumnStyle.MaskEdit || m_column.Style == MonoGridColumnStyle.MaskedEdit)
					? new MaskedEntry { Mask = ToEntryMask(m_column.MaskInput), Text = Text }
					: new Entry { Text = !Text.StartsWith("f_") ? Text : Text.Substring(2, Text.Length - 2) };
				entry.SizeAllocated += EntrySizeAllocated;
				entry.KeyPressEvent += ContainerKeyPressEvent;
				entry.Changed += EntryChanged;

				// One editor button is shared by all edits. It is detached from the previous
				// cell's box first, because a widget can have only one parent.
				var parent = EditorButton.Parent as Container;
				if (parent != null) parent.Remove(EditorButton);

				var hBox = new HBox(false, 0);
				hBox.PackStart(entry, true, true, 0);
				hBox.PackStart(EditorButton, false, false, 0);
				hBox.ShowAll();

				return new GridCellContainer(hBox);
			}
		}

		/// <summary>
		/// This fires on every text change with the current text. Edited fires only on Return.
		/// </summary>
		private void EntryChanged(object sender, EventArgs e)
		{
			var editor = (Entry)sender;
			OnEditing(this, new TextEditedArgs(m_path, editor.Text));
		}

		/// <summary>
		/// ConnectBefore lets Escape and Return be handled here before the entry processes them.
		/// </summary>
		[GLib.ConnectBefore]
		private void ContainerKeyPressEvent(object sender, KeyPressEventArgs args)
		{
			var entry = (Entry)sender;

			switch (args.Event.Key)
			{
				// Escape drops the edit: the cell box is destroyed, Edited is not raised, and
				// focus returns to the grid widget.
				case Key.Escape:
					var eventBox = entry.GetAncestor(EventBox.GType) as EventBox;
					if (eventBox != null) eventBox.Destroy();
					m_widget.GrabFocus();
					break;

				// Return closes the cell box and raises Edited with the entry text. A
				// CustomTreeView host is also told that edit mode has ended.
				case Key.Return:
					var text = entry.Text; // read before the box (and the entry in it) is destroyed, which empties it
					var ancestorEventBox = entry.GetAncestor(EventBox.GType) as EventBox;
					if (ancestorEventBox != null) ancestorEventBox.Destroy();
					OnEdited(this, new TextEditedArgs(m_path, text));
					if (m_widget is CustomTreeView)
					{
						var monoGrid = ((CustomTreeView)m_widget).Grid;
						monoGrid.OnAfterExitEditMode();
					}
					m_widget.GrabFocus();
					break;
			}
		}

		/// <summary>
		/// Takes focus whenever the entry is laid out, so typing goes to it straight away.
		/// </summary>
		private static void EntrySizeAllocated(object sender, SizeAllocatedArgs args)
		{
			((Entry)sender).GrabFocus();
		}

		/// <summary>
		/// Turns a column mask into a MaskedEntry mask: the date and time places d, m, y, h and s
		/// take a digit ('#'), and a backslash keeps the next character as a literal.
		/// </summary>
		internal static string ToEntryMask(string mask)
		{
			var result = new System.Text.StringBuilder();
			mask = mask ?? string.Empty;
			for (int i = 0; i < mask.Length; i++)
			{
				char c = mask[i];
				if (c == '\\' && i + 1 < mask.Length)
					result.Append(mask[++i]);
				else if ("dmyhs".IndexOf(c) >= 0)
					result.Append('#');
				else
					result.Append(c);
			}
			return result.ToString();
		}

		private void OnEdited(object sender, TextEditedArgs args)
		{
			if (Edited != null) Edited(sender, args);
		}

		private void OnEditing(object sender, TextEditedArgs args)
		{
			if (Editing != null) Editing(sender, args);
		}
	}
}
