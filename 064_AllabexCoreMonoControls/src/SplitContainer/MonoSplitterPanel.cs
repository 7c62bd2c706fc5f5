/*
 * Panel of a split container that reports zero size while collapsed and applies width, height and
 * visibility by editing the packing of the Gtk boxes around it. The layout it works with is: the
 * panel's Bin sits in an HBox, and that box is one of three children of an outer HBox (side by
 * side) or VBox (stacked) that also holds the splitter. Setting a width or height fixes this
 * panel's box and lets the opposite outer child take the remaining space. Collapsing hides this
 * panel's box together with the splitter and makes every other child visible and expanding.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls.SplitContainer
{
	public class MonoSplitterPanel : MonoPanel
	{
		public System.Drawing.Size Size
		{
			get
			{
				// A collapsed panel reports Size.Empty; otherwise the size is rebuilt from the
				// width and height last stored by the setters.
				if (Collapsed)
				{
					return Size.Empty;
				}
				m_size = new System.Drawing.Size(m_width, m_height);
				return m_size;
			}
			set
			{ 
				m_size = value; 	
			}
		}

		public int Width
		{
			get
			{
				if (Collapsed)
				{
					return 0;
				}
				return m_width;
			}
			set
			{
				// Acts only when the outer container is an HBox with exactly three children; in
				// any other layout m_width stays unchanged.
				if (Bin.Parent is Gtk.HBox)
				{
					Gtk.HBox leftBox = (Gtk.HBox)Bin.Parent;

					//First case we have 3 things in one hbox
					if (leftBox.Parent is Gtk.HBox)
					{
						Gtk.HBox mainBox = (Gtk.HBox)leftBox.Parent;
						if (mainBox.Children.Length == 3)
						{
							Gtk.Box.BoxChild bc = (Gtk.Box.BoxChild)mainBox[leftBox];
							// The panel's box stops expanding and takes the fixed width. The outer
							// child on the opposite side expands and drops its width request, so
							// it absorbs the remaining space.
							bc.Expand = false;
							leftBox.WidthRequest = value;
							m_width = value;
							OnSizeChanged(System.EventArgs.Empty);
							if (mainBox.Children[0] == leftBox)
							{
								((Gtk.Box.BoxChild)mainBox[mainBox.Children[2]]).Expand = true;
								mainBox.Children[2].WidthRequest = -1;
							}
							else if (mainBox.Children[2] == leftBox)
							{
								((Gtk.Box.BoxChild)mainBox[mainBox.Children[0]]).Expand = true;
								mainBox.Children[0].WidthRequest = -1;
							}
						}
					}

					//Second case with two VBox's one at the left the other at the right
					if (leftBox.Parent is Gtk.VBox)
					{
						return;
					}
				}
			}
		}

		public int Height
		{
			get
			{
				if (Collapsed)
				{
					return 0;
				}
				return m_height;
			}
			set
			{
				if (Bin.Parent is Gtk.HBox)
				{
					Gtk.HBox topBox = (Gtk.HBox)Bin.Parent;

					// Height is not applied in the side-by-side layout; only a stacked VBox parent
					// with three children is resized.
					if (topBox.Parent is Gtk.HBox)
					{
						//we manage the HBox with VBoxes => Changing height
						return;
					}
					//Second case with two VBox's one at the left the other at the right
					if (topBox.Parent is Gtk.VBox)
					{
						Gtk.VBox mainBox = (Gtk.VBox)topBox.Parent;
						if (mainBox.Children.Length == 3)
						{
							Gtk.Box.BoxChild bc = (Gtk.Box.BoxChild)mainBox[topBox];
							bc.Expand = false;
							topBox.HeightRequest = value;
							m_height = value;
							OnSizeChanged(System.EventArgs.Empty);
							if (mainBox.Children[0] == topBox)
							{
								((Gtk.Box.BoxChild)mainBox[mainBox.Children[2]]).Expand = true;
								mainBox.Children[2].HeightRequest = -1;
							}
							else if (mainBox.Children[2] == topBox)
							{
								((Gtk.Box.BoxChild)mainBox[mainBox.Children[0]]).Expand = true;
								mainBox.Children[0].HeightRequest = -1;
							}
						}
					}
				}
			}
		}

		internal bool Collapsed
		{
			get { return m_collapsed; }
			set
			{
				m_collapsed = value;
				if (Bin.Parent is Gtk.HBox)
				{
					Gtk.HBox leftBox = (Gtk.HBox)Bin.Parent;
					leftBox.HeightRequest = -1;
					if (leftBox.Parent is Gtk.VBox)
					{
						Gtk.VBox mainBox = (Gtk.VBox)leftBox.Parent;
						// In the stacked layout the middle child (index 1) is taken to be the
						// splitter.
						Gtk.HBox splitter = (Gtk.HBox)mainBox.Children[1];

						foreach (Gtk.Widget w in mainBox)
						{
							if (w == splitter || w == leftBox)
							{
								// NoShowAll keeps the hidden box and splitter hidden even if
								// ShowAll is later called on an ancestor.
								w.NoShowAll = Collapsed;
								w.Visible = !Collapsed;
							}
							else
							{
								w.HeightRequest = -1;
								w.NoShowAll = false;
								w.Visible = true;
								((Gtk.Box.BoxChild)mainBox[w]).Expand = true;
								((Gtk.Box.BoxChild)mainBox[w]).Fill = true;
							}
						}
					}

					if (leftBox.Parent is Gtk.HBox)
					{
						Gtk.HBox mainBox = (Gtk.HBox)leftBox.Parent;

						foreach (Gtk.Widget w in mainBox)
						{
							// In the side-by-side layout any EventBox child is treated as the
							// splitter.
							if (w is Gtk.EventBox || w == leftBox)
							{
								w.NoShowAll = Collapsed;
								w.Visible = !Collapsed;
							}
							else
							{
								w.HeightRequest = -1;
								w.NoShowAll = false;
								w.Visible = true;
								((Gtk.Box.BoxChild)mainBox[w]).Expand = true;
								((Gtk.Box.BoxChild)mainBox[w]).Fill = true;
							}
						}
					}
				}
			}
		}

		internal MonoSplitContainer Owner
		{ 
			get { return m_owner; } 
		}

		private bool m_collapsed;
		private readonly MonoSplitContainer m_owner;
		private int m_width;
		private int m_height;
		private Size m_size = new Size(-1, -1);

		public MonoSplitterPanel(MonoSplitContainer owner)
		{
			m_owner = owner;
			// Makes the panel redraw whenever it is resized.
			SetStyle(MonoControlStyles.ResizeRedraw,true);
		}
	}
}
