/*
 * A clickable chip for one grouping column, showing a node icon, the column header caption and a
 * delete button that stays hidden unless CanClose is set. A press anywhere on the chip marks it
 * selected and raises Selected. The delete button raises Deleted and leaves removal to the
 * listener. The selection flag only affects painting: OnExposeEvent draws a thick orange frame
 * when selected, or a thin grey frame with a divider before the delete button when not. Index
 * starts at -1 and is maintained by the owning panel.
 */
using System;
using System.Drawing.Drawing2D;
using Gtk;
using Gdk;
using Image = Gtk.Image;

namespace Allabex.Core.MonoControls.Grid
{
	public class MonoGroupButton : EventBox
	{
		private readonly HBox m_mainContainer;
		private readonly Label m_columnLabel;
		private readonly Image m_nodeImage;
		private readonly Image m_deleteImage;
		private readonly Button m_deleteButton;
		private bool m_selected;

		private readonly MonoGridColumn m_column;
		private readonly string m_key;

		public event EventHandler Deleted;
		public event EventHandler Selected;

		/// <summary>
		/// Возвращает колонку
		/// </summary>
		internal MonoGridColumn Column { get { return m_column; } }
		/// <summary>
		/// Возвращает или задает индекс элемента в коллекции
		/// </summary>
		public int Index
		{
			get { return this.m_indexInCollection; }
			internal set { this.m_indexInCollection = value; }
		}
		/// <summary>
		/// Позволяет удалить группу
		/// </summary>
		public bool CanClose
		{
			get
			{
				// The setter changes both the button and its image. NoShowAll on the button stops
				// ShowAll from reaching the image, so both must be made visible for the button to
				// appear.
				return m_deleteButton.Children[0].Visible && m_deleteButton.Visible;
			}
			set
			{
				m_deleteButton.Visible = value;
				m_deleteButton.Children[0].Visible = value;
			}
		}
		/// <summary>
		/// Возвращает или задает флаг состояния (выделен/не выделен)
		/// </summary>
		public bool Select
		{
			get { return m_selected; }
			set
			{
				m_selected = value;
				QueueDraw();
			}
		}
		/// <summary>
		/// Возвращает ключ колонки
		/// </summary>
		public string Key { get { return m_key; } }
		#region konstruktor
		private int m_indexInCollection = -1;
		public MonoGroupButton(MonoGridColumn column)
		{
			this.m_column = column;
			this.m_key = column.Key;
			m_mainContainer = new HBox(false, 0);

			m_columnLabel = new Label(column.Header.Caption);

			m_nodeImage = new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.group_item.png"));
			
			m_deleteImage = new Image(Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.ungroup.png")) 
			{ 
				TooltipText = "Удалить группу" 
			};

			m_deleteButton = new Button();
			m_deleteButton.Add(m_deleteImage);
			// With NoShowAll, a ShowAll on the chip leaves the delete button hidden until CanClose
			// is set to true.
			m_deleteButton.NoShowAll = true;
			m_deleteButton.Relief = ReliefStyle.None;
			m_deleteButton.Clicked += new EventHandler(DeleteButtonClicked);
			
			m_mainContainer.PackStart(m_nodeImage, false, false, 1);
			m_mainContainer.PackStart(m_columnLabel, false, false, 1);
			m_mainContainer.PackStart(m_deleteButton, false, false, 1);

			this.Add(m_mainContainer);
			this.ButtonPressEvent += GroupButtonPressEvent;
		}
		#endregion

		[GLib.ConnectBefore]
		private void GroupButtonPressEvent(object o, ButtonPressEventArgs args)
		{
			// The field is set directly rather than through Select, and Selected is raised before
			// the redraw, so a listener can clear the other chips first.
			m_selected = true;
			if (Selected != null)
			{
				Selected(this, new EventArgs());
			}
			QueueDraw();
		}

		private void DeleteButtonClicked(object sender, EventArgs e)
		{
			if (this.Deleted != null)
				this.Deleted(this, new EventArgs());
		}

		protected override bool OnExposeEvent(EventExpose evnt)
		{
			var returnValue = base.OnExposeEvent(evnt);
			
			var bounds = this.Allocation;
			
			using (Gdk.GC gc = new Gdk.GC(evnt.Window))
			{
				if (m_selected)
				{
					gc.RgbFgColor = new Gdk.Color(247, 159, 7);
					gc.SetLineAttributes(2, LineStyle.Solid, CapStyle.Butt, JoinStyle.Round);
					// The 2-pixel line is inset by 1 and shrunk by 2 so it stays inside the
					// allocation: a 100x24 chip gets a rectangle at (1,1) of size 98x22.
					evnt.Window.DrawRectangle(gc, false, 1, 1, bounds.Width - 2, bounds.Height - 2);
				}
				else
				{
					gc.RgbFgColor = new Gdk.Color(204, 204, 205);
					gc.SetLineAttributes(1, LineStyle.Solid, CapStyle.Butt, JoinStyle.Round);
					// The divider's x is the chip width minus the delete button width: with a
					// width of 120 and a button width of 24, a vertical line is drawn at x=96.
					if(m_deleteImage.Visible)
						evnt.Window.DrawLine(gc, bounds.Width - m_deleteButton.Allocation.Width, 0, bounds.Width - m_deleteButton.Allocation.Width, bounds.Height);
					evnt.Window.DrawRectangle(gc, false, 0, 0, bounds.Width - 1, bounds.Height - 1);
				}

			}
			return returnValue;
		}
	}

}
