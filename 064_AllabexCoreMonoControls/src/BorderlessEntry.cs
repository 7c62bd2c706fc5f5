/*
 * A Gtk text entry whose window is clipped by a one-bit shape mask to a filled quadrilateral inset
 * two to three pixels from each side, so the outer pixels of the entry are cut away; the mask is
 * rebuilt after every size allocation.
 */
using Cairo;
using Color = Gdk.Color;
using Rectangle = Gdk.Rectangle;
using Gtk;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoControls
{
	public class BorderlessEntry : Entry
	{
        private Color foreColor;

		public Color ForeColor {
            get { return foreColor; }
            // Only the Active state's text colour is changed; the other states keep their style
            // colours.
            set { foreColor = value; ModifyText(StateType.Active, foreColor); }
        }
	
		public BorderlessEntry()
		{
            // Applies ForeColor while it still holds its default Gdk.Color; later assignments to
            // ForeColor apply their own colour.
            ModifyText(StateType.Active, ForeColor);
		}

        public bool IsEditable
        {
            get { return base.IsEditable; }
            set { base.IsEditable = value; }
        }

        public bool Sensitive
        {
            get { return base.Sensitive; }
            set { base.Sensitive = value; }
        }

		protected override void OnSizeAllocated(Rectangle allocation)
		{
			base.OnSizeAllocated(allocation);
			// Runs after the base call so that Allocation already holds the new size that
			// ShapeSurface reads.
			this.CreateShape(allocation.Width, allocation.Height);			
			this.QueueDraw();
		}

		private void CreateShape(int width, int height)
		{
			using (var g = new Gdk.Pixmap(this.GdkWindow, width, height, 1))
			{
				using (var context = Gdk.CairoHelper.Create(g))
				{
					this.ShapeCombineMask(g, 0, 0);
					this.ShapeSurface(context);
                    this.ShapeCombineMask(g, 0, 0);
				}
			}
		}
		
		/// <summary>
		/// For a 100x24 allocation the kept area runs from (2,2)-(98,2) along the top to
		/// (97,21)-(3,21) along the bottom.
		/// </summary>
		private void ShapeSurface(Context context)
		{
			context.Operator = Operator.Source;
			context.SetSourceRGBA(0, 0, 0, 0);
			context.Paint();
			context.Operator = Operator.Over;
			context.SetSourceRGB(1, 1, 1);
			context.MoveTo(2, 2);
			context.LineTo(Allocation.Width - 2, 2);
			context.LineTo(Allocation.Width - 3, Allocation.Height - 3);
			context.LineTo(3, Allocation.Height - 3);
			context.ClosePath();
			context.Fill();
		}
	}
}
