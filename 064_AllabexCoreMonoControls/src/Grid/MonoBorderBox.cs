/*
 * Draws a framed area by nesting one EventBox in another: the outer box's background shows around
 * an inner box that carries the fill color and holds one child widget.
 */
using System.Collections.Generic;
using Gtk;
using Gdk;

namespace Allabex.Core.MonoControls.Grid
{
	public class MonoBorderBox : EventBox
	{
		private readonly EventBox m_innerBox;

		public MonoBorderBox()
		{
			this.ModifyBg(StateType.Normal, new Gdk.Color(0, 0, 0));
			m_innerBox = new EventBox() { BorderWidth = 1 };
			this.Add(m_innerBox);
		}

		public MonoBorderBox(uint thickness, Gdk.Color borderColor, Gdk.Color fillColor)
		{
			// Thickness is applied to both boxes. With thickness 1, the border color shows in a
			// 1-pixel ring, and the child sits a further 1 pixel inside the fill.
			this.BorderWidth = thickness;
			this.ModifyBg(StateType.Normal, borderColor);
			m_innerBox = new EventBox() { BorderWidth = thickness };
			m_innerBox.ModifyBg(StateType.Normal, fillColor);
			this.Add(m_innerBox);
		}

		public Gtk.Widget Child
		{
			get
			{
				return m_innerBox.Child;
			}
		}

		/// <summary>
		/// The inner box is a GTK Bin and holds a single child, so callers swapping content must
		/// call RemoveWidget before adding the replacement.
		/// </summary>
		public void AddWidget(Gtk.Widget widget)
		{
			m_innerBox.Add(widget);
			widget.ShowAll();
			this.ShowAll();
		}

		public void RemoveWidget(Gtk.Widget widget)
		{
			m_innerBox.Remove(widget);
		}
	}
}
