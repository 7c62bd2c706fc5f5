/*
 * Builds a scrollable drop-down list. Each item of a MonoValueListItemsCollection becomes a
 * MonoListItemEntryControl inside a white EventBox, and the boxes are stacked in a VBox within a
 * Viewport, with a VScrollbar beside it in an HBox. The scrollbar and the viewport share one
 * vertical Adjustment, so dragging, the mouse wheel and realization all move the same offset, and
 * each change queues a redraw of every entry. The visible height is MaxDropDownItems times
 * DropDownListItemHeight. Item clicks are re-raised through Clicked, and SelectedIndex picks the
 * entry drawn in the Selected state.
 */
using System;
using System.Collections.Generic;
using Gdk;
using Gtk;

namespace Allabex.Core.MonoControls
{
	public class MonoListItemsControl : EventBox
	{
		private readonly Viewport viewport;
		private readonly List<MonoListItemEntryControl> listitems;
		private readonly HBox hcontainer;
		private readonly VBox vcontainer;
		private readonly VScrollbar vscrollbar;
		/// <summary>
		/// Index into listitems of the entry drawn as Selected; -1 means none, and an index at or
		/// beyond the item count is stored but highlights nothing.
		/// </summary>
		private int selectedindex;
		private int dropDownListItemHeight = 20;
		private int maxDropDownItems = 10;
		public event EventHandler<ListItemClickEventArgs> Clicked;


		public int MaxDropDownItems
		{
			get { return maxDropDownItems; }
			set
			{
				maxDropDownItems = value;
				// Sizes the list area for exactly this many rows, e.g. 10 rows of 20 pixels
				// request 200 pixels.
				this.hcontainer.HeightRequest = value * dropDownListItemHeight;
			}
		}

		public int DropDownListWidth { get; set; }

		public int DropDownListItemHeight
		{
			get { return dropDownListItemHeight; }
			set
			{
				dropDownListItemHeight = value;
				// Recomputes the area height and resizes every existing entry, so rows and scroll
				// steps keep the same size.
				this.hcontainer.HeightRequest = maxDropDownItems*value;
				foreach (MonoListItemEntryControl l in listitems)
				{
					l.HeightRequest = value;;
				}
			}
		}

		public int SelectedIndex
		{
			get { return selectedindex; }
			set
			{
				if (selectedindex != value)
				{
					if (listitems != null && selectedindex >= 0 && selectedindex < listitems.Count)
						listitems[selectedindex].State = StateType.Normal;
					selectedindex = value;
				}

				// Applied even when the index is unchanged, so assigning the current index
				// restores its Selected state.
				if (listitems != null && selectedindex < listitems.Count && selectedindex != -1)
					listitems[selectedindex].State = StateType.Selected;
 
			}
		}

		public MonoListItemsControl(MonoValueListItemsCollection list)
		{
			// Runs while listitems is still null, so the setter's null checks skip any
			// highlighting and only the field is set.
			SelectedIndex = 0;
			this.hcontainer = new HBox();
			this.vcontainer = new VBox();
			this.viewport = new Viewport { ShadowType = ShadowType.None };
			this.vscrollbar = new VScrollbar((Adjustment)null);
			if (list != null)
			{

				this.listitems = new List<MonoListItemEntryControl>();
				foreach (MonoValueListItem l in list)
				{
					MonoListItemEntryControl entry = new MonoListItemEntryControl
					                                 	{
					                                 		Text = l.DisplayText,
					                                 		HeightRequest = dropDownListItemHeight,
					                                 		CanFocus = false,
					                                 		Value = l.DataValue,
					                                 		Item = l
					                                 	};
					entry.Clicked += this.entry_Clicked;
					listitems.Add(entry);
					var eventBox = new EventBox();
					eventBox.Add(entry);
					
					// The wrapping EventBox has its own window, which lets this white Normal
					// background be painted behind the entry.
					eventBox.ModifyBg(StateType.Normal, new Color(255, 255, 255));
					vcontainer.PackStart(eventBox, false, false, 0); 
				}
			}
			else
			{
				this.listitems = new List<MonoListItemEntryControl>();
				// A blank placeholder entry that is not added to listitems, so it never raises
				// Clicked or takes the selection.
				vcontainer.PackStart(new MonoListItemEntryControl { Text = string.Empty });
			}
			viewport.Add(this.vcontainer);
			if (listitems.Count < MaxDropDownItems)
			{
				// NoShowAll stops a later ShowAll on a parent from making the hidden scrollbar
				// visible again.
				vscrollbar.NoShowAll = true;
				vscrollbar.Visible = false;
			}
			Adjustment adjustment = viewport.Vadjustment;
			// Sharing the viewport's vertical Adjustment ties the scrollbar position to the
			// viewport's scroll offset.
			vscrollbar.Adjustment = adjustment;
			vscrollbar.Realized += this.vscrollbar_Realized;
			vscrollbar.ValueChanged += this.vscrollbar_ValueChanged;
			viewport.ScrollEvent += this.TreeviewScrollEvent;

			hcontainer.PackStart(viewport, true, true, 0);
			hcontainer.PackStart(vscrollbar, false, true, 0);
			this.hcontainer.HeightRequest = MaxDropDownItems * DropDownListItemHeight;
			Add(hcontainer);
		}

		private void TreeviewScrollEvent(object o, ScrollEventArgs args)
		{
			switch (args.Event.Direction)
			{
				case ScrollDirection.Up:
					// Each wheel step moves one row height; Right scrolls like Down and Left like
					// Up.
					vscrollbar.Value -= dropDownListItemHeight;
					break;
				case ScrollDirection.Down:
					vscrollbar.Value += dropDownListItemHeight;
					break;
				case ScrollDirection.Right:
					vscrollbar.Value += dropDownListItemHeight;
					break;
				case ScrollDirection.Left:
					vscrollbar.Value -= dropDownListItemHeight;
					break;
			}
			foreach (var l in listitems)
				l.QueueDraw();
		}


		private void entry_Clicked(object sender, ListItemClickEventArgs e)
		{
			// Passes on the entry as sender, so handlers see which entry was clicked rather than
			// this control.
			if (Clicked != null)
				Clicked(sender, e);
		}

		private void vscrollbar_Realized(object sender, EventArgs e)
		{
			((VScrollbar) sender).Adjustment.StepIncrement = dropDownListItemHeight;
			// Scrolls so the selected row starts at the top, e.g. index 3 with 20-pixel rows gives
			// an offset of 60.
			vscrollbar.Adjustment.Value = SelectedIndex*dropDownListItemHeight;
		}

		private void vscrollbar_ValueChanged(object sender, EventArgs e)
		{
			// Repaints the entries after any offset change, whether it comes from the bar or from
			// the wheel handler.
			foreach (var l in listitems)
				l.QueueDraw();
		}
	}
}
