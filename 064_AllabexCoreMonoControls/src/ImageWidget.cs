/*
 * An event box that draws a Pixbuf centred over a flat background, switching from NormalBackColor
 * to ActiveBackColor while the pointer is inside it.
 */
using System.Drawing;
using Cairo;
using Color = System.Drawing.Color;
using Rectangle = Gdk.Rectangle;
using Gtk;
using Gdk;

public class ImageWidget : EventBox
{
	public Gdk.Pixbuf Pixbuf
	{
		get;
		set;
	}

	public ImageWidget()
	{
		EnterNotifyEvent += HandleEnterNotifyEvent;
		LeaveNotifyEvent += HandleLeaveNotifyEvent;
	}

    public Color ActiveBackColor
    {
        get;
        set;
    }

    public Color NormalBackColor
    {
        get;
        set;
    }

	private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
	{
        State = StateType.Active;
	}

	private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
	{
        State = StateType.Normal;
	}

	protected override bool OnExposeEvent(Gdk.EventExpose evnt)
	{
		int w = Allocation.Width;
		int h = Allocation.Height;

		using (Context context = CairoHelper.Create(evnt.Window))
		{
            // States other than Normal and Active get no background fill.
            if (State == StateType.Normal)
            {
                context.Rectangle(0, 0, w, h);
                // Only R, G and B are used, each divided by 255; an unset Color has all three at 0
                // and paints black.
                context.Color = new Cairo.Color(NormalBackColor.R / 255.0, NormalBackColor.G / 255.0, NormalBackColor.B / 255.0);
                context.Fill();
            }
            if (State == StateType.Active)
            {
                context.Rectangle(0, 0, w, h);
                context.Color = new Cairo.Color(ActiveBackColor.R / 255.0, ActiveBackColor.G / 255.0, ActiveBackColor.B / 255.0);
                context.Fill();
            }
			if (Pixbuf != null)
			{
				// With w = 40 and a 16-pixel icon the left edge is at 20 - 8 = 12.
				CairoHelper.SetSourcePixbuf(context, Pixbuf, w / 2 - Pixbuf.Width / 2, h / 2 - Pixbuf.Height / 2);
				context.Paint();
			}
		}
		return true;
	}
}
