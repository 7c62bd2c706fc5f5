using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A desktop shortcut tile: hosts a DesktopItemBaseWidget, which draws the image and the wrapped
	/// text, and passes the selection, text, image, font and size on to it.
	/// </summary>
	public class MonoDesktopItemBase : MonoControl
	{
		private readonly DesktopItemBaseWidget m_widget;

		/// <summary>The widget's automatic size changed (the text needs another size).</summary>
		public event ChangedSizeEventHandler ChangedAutoSize;

		public MonoDesktopItemBase()
		{
			m_widget = new DesktopItemBaseWidget();
			m_widget.ChangedAutoSize += (sender, e) =>
			{
				if (ChangedAutoSize != null) ChangedAutoSize(this, e);
			};
			Add(m_widget);
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 100); }
		}

		public bool Selected
		{
			get { return m_widget.Selected; }
			set { m_widget.Selected = value; }
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				m_widget.Text = value;
				m_widget.QueueDraw();
			}
		}

		public override Font Font
		{
			get { return base.Font; }
			set
			{
				base.Font = value;
				m_widget.Font = value;
				m_widget.QueueDraw();
			}
		}

		public Image Image
		{
			get { return m_widget.Image; }
			set
			{
				m_widget.Image = value;
				m_widget.QueueDraw();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			m_widget.Size = Size;
		}
	}
}
