/*
 * Wraps a BorderlessEntry in an HBox inside an EventBox, giving a tinted single-line field whose
 * one-pixel frame is drawn on expose. Typed edits and assignments through Text both raise Changed,
 * with the entry as sender.
 */
using System;
using Gtk;
using Gdk;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls
{
	public class TextBox : EventBox
	{
	    private readonly HBox m_mainContainer;
		private readonly BorderlessEntry m_entry;

        public event EventHandler Changed;

        public string Text
        {
            // The Text setter raises Changed itself after assigning the entry text, with the
            // entry's own Changed handler detached during the assignment, so one programmatic
            // assignment reaches subscribers once.
            get { return m_entry.Text;  }
            set 
            {
                if (m_entry.Text != value)
                {
                    m_entry.Changed -= m_entry_Changed;
                    m_entry.Text = value;
                    m_entry.Changed += m_entry_Changed;
                    if (Changed != null) Changed(m_entry, EventArgs.Empty);
                }
            }
        }

        public TextBox()
		{
            m_mainContainer = new HBox(false, 0) {Visible = true};
		    m_entry = new BorderlessEntry {Visible = true};
		    m_entry.Changed += m_entry_Changed;

            // On every allocation of the HBox, the entry's requested height is set to the
            // allocated height, so the entry fills the box vertically.
            m_mainContainer.SizeAllocated += (sender, args) => m_entry.HeightRequest = args.Allocation.Height;
            m_mainContainer.PackStart(m_entry, true, true, 0);

            Add(m_mainContainer);

            // The EventBox background and the entry base get the same colors in both the
            // insensitive and normal states, so the frame area matches the text area.
            ModifyBg(StateType.Insensitive, new Gdk.Color(216, 232, 245));
            m_entry.ModifyBase(StateType.Insensitive, new Gdk.Color(216, 232, 245));
            ModifyBg(StateType.Normal, new Gdk.Color(224, 255, 255));
            m_entry.ModifyBase(StateType.Normal, new Gdk.Color(224, 255, 255));

            Visible = true;
		}

		private void m_entry_Changed(object sender, EventArgs e)
		{
			if (Changed != null) Changed(m_entry, e);
		}

        protected override bool OnExposeEvent(EventExpose args)
        {
            using (var context = Gdk.CairoHelper.Create(GdkWindow))
            {
                context.Antialias = Cairo.Antialias.None;
                context.LineWidth = 1;
                context.SetSourceRGB(171D / 255D, 193D / 255D, 222D / 255D);
                // Subtracting one from the width and height keeps the right and bottom strokes
                // inside the allocation, and with antialiasing off the one-pixel line stays crisp.
                context.Rectangle(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y, Allocation.Width - 1, Allocation.Height - 1);
                context.Stroke();
            }

            return true;
        }
	}
}
