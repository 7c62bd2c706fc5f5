/*
 * A GTK event box that shows one list entry. It paints a white background, an orange highlight
 * when selected, and the entry text. When pressed it raises Clicked with its MonoValueListItem.
 * Hovering selects it after resetting its sibling entries to normal, so only the hovered entry is
 * highlighted, and leaving resets it.
 */
using Gtk;
using System;
using System.Collections.Generic;
using Cairo;

namespace Allabex.Core.MonoControls
{
	public class MonoListItemEntryControl : EventBox
	{
		private EventHandler<ListItemClickEventArgs> clicked;
		private string text;
		private object value;
		private MonoValueListItem item;

		public event EventHandler<ListItemClickEventArgs> Clicked
		{
			add
			{
				// Lock-free add: combine against a snapshot and retry until no other thread has
				// replaced the delegate in between.
				EventHandler<ListItemClickEventArgs> eventHandler = clicked;
				EventHandler<ListItemClickEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<ListItemClickEventArgs> eventHandler3 = (EventHandler<ListItemClickEventArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ListItemClickEventArgs>>(ref clicked, eventHandler3, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				// Same retry loop as add, but removing the handler.
				EventHandler<ListItemClickEventArgs> eventHandler = clicked;
				EventHandler<ListItemClickEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<ListItemClickEventArgs> eventHandler3 = (EventHandler<ListItemClickEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ListItemClickEventArgs>>(ref clicked, eventHandler3, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		public MonoListItemEntryControl()
		{
			State = Gtk.StateType.Normal;
			EnterNotifyEvent += new EnterNotifyEventHandler(MonoEntryListItemControl_EnterNotifyEvent);
			LeaveNotifyEvent += new LeaveNotifyEventHandler(MonoEntryListItemControl_LeaveNotifyEvent);
		}
		
		
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public MonoValueListItem Item
		{
			get
			{
				return item;
			}
			set
			{
				item = value;
			}
		}

		/// <summary>
		/// A new Font is created on each read; the expose handler disposes it after use, and
		/// subclasses may override the face or size.
		/// </summary>
		protected virtual System.Drawing.Font DefaultFont
		{
			get
			{
				return new System.Drawing.Font("Sans", 8.25f);
			}
		}
		
		void MonoEntryListItemControl_LeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
		{
			this.State = Gtk.StateType.Normal;
		}

		void MonoEntryListItemControl_EnterNotifyEvent(object o, EnterNotifyEventArgs args)
		{
			// Expects the grandparent to be a VBox whose children are EventBoxes, each wrapping a
			// MonoListItemEntryControl, because the casts below depend on that layout.
			VBox parent = this.Parent.Parent as VBox;
			
			foreach(Widget w in parent.Children)
			{
				MonoListItemEntryControl wg = (((EventBox)w).Child as MonoListItemEntryControl);
				wg.State = Gtk.StateType.Normal;
			}
			
			// Set after the loop, because the loop also resets this control.
			this.State = Gtk.StateType.Selected;
		}
		
		
		protected override bool OnButtonPressEvent(Gdk.EventButton evnt)
		{
			// Raised before base handling, so subscribers see the click whatever the base returns.
			if(clicked!=null)
			clicked(this,new ListItemClickEventArgs(Item));
			return base.OnButtonPressEvent(evnt);
		}

		protected override bool OnExposeEvent (Gdk.EventExpose evnt)
		{
			base.OnExposeEvent (evnt);

			using (Gdk.GC gc = new Gdk.GC(evnt.Window))
			{
				
				using (Cairo.Context cr = Gdk.CairoHelper.Create(evnt.Window))
				{
	                // Clears the whole allocation to white before any highlight or text is drawn.
	                cr.Color = new Color(1, 1, 1 /* RGB values */);
					cr.Rectangle(0, 0, Allocation.Width, Allocation.Height);
				    cr.Fill(); 
				}
				
				
				if(this.State == Gtk.StateType.Selected)
				{					
					// Three nested layers: a 1-pixel outline, an inner outline inset by 1, then a
					// filled box starting 2 pixels in.
					gc.RgbFgColor = new Gdk.Color(211, 206, 185);
					GdkWindow.DrawRectangle(gc,false,0,0,Allocation.Width-1,Allocation.Height-1);

					gc.RgbFgColor = new Gdk.Color(255, 226, 189);
					GdkWindow.DrawRectangle(gc,false,1,1,Allocation.Width-3,Allocation.Height-3);
					
					gc.RgbFgColor = new Gdk.Color(255, 171, 63);
					GdkWindow.DrawRectangle(gc,true,2,2,Allocation.Width-4,Allocation.Height-4);
				}
				
				if(!string.IsNullOrEmpty(this.Text))
				{
					gc.RgbFgColor = new Gdk.Color(0, 0, 0);

					using(Pango.Layout l = new Pango.Layout(this.CreatePangoContext()))
					{
						l.Wrap = Pango.WrapMode.Word;
						using(System.Drawing.Font f = this.DefaultFont)
							l.FontDescription = FontUtils.WinFontToMonoFont(f);
						l.Alignment = Pango.Alignment.Center;
						l.SetText(this.Text);
						
						// Text starts 6 pixels right and 2 down, inside the highlight box.
						GdkWindow.DrawLayout(gc,6,2,l);
					}
				}
			}

			// Returning true marks the expose as handled.
			return true;
		}

	}
}
