/*
 * Builds a fixed-size 320 by 200 top-level window centred on screen. Inside is a caption row, a
 * CheckSet with one checkable entry per group and a right-aligned OK and Cancel row. Each entry is
 * a GroupOption made from the group's Visible flag, its Text and the group itself. Cancel destroys
 * the window. OK has no handler here and is exposed through ButtonOk, together with Chs, for the
 * code that opens the window.
 */
using System;
using Gtk;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls.ExplorerBar
{
	internal class MonoExplorerBarOptions : Gtk.Window
	{
		private Gtk.Button buttonOk;
		private Gtk.Button buttonCancel;
		private CheckSet chs;
		
		internal Gtk.Button ButtonOk {
			get {
				return this.buttonOk;
			}
			set {
				buttonOk = value;
			}
		}
		
		internal Gtk.Button ButtonCancel {
			get {
				return this.buttonCancel;
			}
			set {
				buttonCancel = value;
			}
		}
		
		internal CheckSet Chs {
			get {
				return this.chs;
			}
			set {
				chs = value;
			}
		}
		
		/// <summary>
		/// The list order of groups sets the order of the entries passed to CheckSet.
		/// </summary>
		internal MonoExplorerBarOptions(List<MonoExplorerBarGroup> groups):base(Gtk.WindowType.Toplevel)
		{
			this.Title = "Параметры панели навигации";
			this.WindowPosition = Gtk.WindowPosition.Center;
			this.SetSizeRequest(320, 200);
            this.Resizable = false;
			ButtonOk = new Gtk.Button();
			ButtonOk.Label = "OK";
			ButtonOk.WidthRequest = 80;
			ButtonCancel = new Gtk.Button();
			ButtonCancel.Label = "Отмена";
			ButtonCancel.WidthRequest = 80;
			
			// Cancel closes by destroying the window, with no change to any group.
			ButtonCancel.Clicked += delegate(object sender, EventArgs e) {
				this.Destroy();
			};
			
			//spacing
			EventBox spacing = new EventBox();
			
			//buttons
			HBox buttonContainer = new HBox() {Spacing=5};
			// The spacer keeps the default expand and fill. It takes the leftover width, which
			// pushes the two buttons to the right edge.
			buttonContainer.Add(spacing);
			buttonContainer.Add(ButtonOk);
			((Box.BoxChild)buttonContainer[ButtonOk]).Expand = false;
			((Box.BoxChild)buttonContainer[ButtonOk]).Fill = false;
			buttonContainer.Add(ButtonCancel);
			((Box.BoxChild)buttonContainer[ButtonCancel]).Expand = false;
			((Box.BoxChild)buttonContainer[ButtonCancel]).Fill = false;
			
			//options
			List<GroupOption> options = new List<GroupOption>();
			foreach (MonoExplorerBarGroup group in groups)
			{
				// A group's current Visible state becomes the entry's initial Selected value. The
				// group is kept in Obj so a selection can be mapped back to it.
				options.Add(new GroupOption(group.Visible, group.Text, group));
			}
			Chs = new CheckSet(options);
			
			//caption
			HBox captionContainer = new HBox() {Spacing=5};
			Label caption = new Label("Порядок отображения кнопок");
			HSeparator separator = new HSeparator();
			
			captionContainer.Add(caption);
			((Box.BoxChild)captionContainer[caption]).Expand = false;
			((Box.BoxChild)captionContainer[caption]).Fill = false;
			captionContainer.Add(separator);
			
			//panel
			VBox panel = new VBox() {Spacing=5, BorderWidth=10};
			panel.Add(captionContainer);
			((Box.BoxChild)panel[captionContainer]).Expand = false;
			((Box.BoxChild)panel[captionContainer]).Fill = false;
			// Chs keeps the default packing, unlike the caption and button rows. It gets the
			// panel's spare height.
			panel.Add(Chs);
			panel.Add(buttonContainer);
			((Box.BoxChild)panel[buttonContainer]).Expand = false;
			((Box.BoxChild)panel[buttonContainer]).Fill = false;
			
			//final
			this.Add(panel);
		}
	}
	
	/// <summary>
	/// A plain data holder for one entry: whether it is selected, the text shown and the object it
	/// stands for.
	/// </summary>
	internal class GroupOption
	{
		public bool Selected;
		public string Name;
		public object Obj;
		
		public GroupOption(bool selected, string name, object obj)
		{
			Obj = obj;
			Selected = selected;
			Name = name;
		}
	}
}
