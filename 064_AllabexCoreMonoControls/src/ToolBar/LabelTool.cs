/*
 * Draws a tool's caption as a label and reports its width to the toolbar. LabelTool owns one
 * LabelToolWidget, whose width changes in two places: the Text setter measures the text with its
 * own font, and each expose lays out the tool's SharedProps.Caption with Pango and takes that
 * pixel width. WidthResolved reads whichever width was set last.
 */
using Gtk;
using Gdk;
using Cairo;
using Pango;
using Allabex.Core.MonoControls;
 
namespace Allabex.Core.MonoControls.ToolBar
{
    public class LabelToolWidget : ToolWidget
    {
        private ToolBase toolbase = null;
        private Label m_label;
        private System.Drawing.Font font;

        public LabelToolWidget(ToolBase tool)
            : base(tool)
        {
            toolbase = tool;
            this.m_label = new Label();
            this.AddWidget(m_label, true, true, 0);
            m_label.ShowAll();
            Font = DefaultFont;
        }

        public System.Drawing.Font Font
        {
            get { return font; }
            set { font = value; }
        }


        /// <summary>
        /// Write-only; sets the inner label and resizes to the measured text width, keeping the
        /// current height. Measuring uses a separate 8pt Arial font, not Font.
        /// </summary>
        public string Text
        {
            set
            {
                m_label.LabelProp = value;
                using (System.Drawing.Font measureFont = new System.Drawing.Font("Arial", 8))
                {
                    this.Size = new System.Drawing.Size((int)FontUtils.GetTextSize(value, measureFont).Width, this.Size.Height);
                }
            }
        }

        

        /// <summary>
        /// Builds a new Font on each read; the constructor reads it once to seed Font.
        /// </summary>
        protected System.Drawing.Font DefaultFont
        {
            get {
                return new System.Drawing.Font("Sans", 8.25f);
            }
        }

        /// <summary>
        /// Fills the whole allocation with a vertical gradient, then draws the caption centred on
        /// it. Returning true stops GTK passing the expose on to other handlers.
        /// </summary>
        protected override bool OnExposeEvent(EventExpose evnt)
        {

            int width = this.Allocation.Width;
            int height = this.Allocation.Height;

            using (Cairo.Context g = Gdk.CairoHelper.Create(evnt.Window))
            {
                using (LinearGradient lg = new LinearGradient(0, 0, 0, height))
                {
                    lg.AddColorStop(0.0, new Cairo.Color(0.8627, 0.9215, 1.0000 ));
                    lg.AddColorStop(1.0, new Cairo.Color(0.7254, 0.8392, 1.0000 ));


                    g.Rectangle(0, 0, width, height);
                    g.Pattern = lg;
                    g.Fill();
                }

                using (Pango.Layout layout = new Pango.Layout(this.CreatePangoContext()))
                {
                    int fontWidth, fontHieght;
                    layout.Wrap = Pango.WrapMode.Word;
                    layout.FontDescription = new Pango.FontDescription();
                    layout.Alignment = Pango.Alignment.Center;
                    layout.FontDescription = (Pango.FontDescription)FontUtils.WinFontToMonoFont(Font);
                    // The drawn text is the shared caption, not the value given to Text.
                    layout.SetText(toolbase.SharedProps.Caption);

                    layout.GetPixelSize(out fontWidth, out fontHieght);
                    this.Size = new System.Drawing.Size( fontWidth, Size.Height );

                    // Colour depends on Sensitive; each byte is divided by 255 for Cairo's 0 to 1
                    // range.
                    if (this.Sensitive)
                        g.SetSourceRGB(0x15 / (double)255, 0x42 / (double)255, 0x8B / (double)255);
                    else
                        g.SetSourceRGB(0xa9 / (double)255, 0xa9 / (double)255, 0xa9 / (double)255);
                    // Integer centring: width 100 and text 40 give x = 50 - 20 = 30.
                    g.MoveTo(width / 2 - fontWidth / 2, height / 2 - fontHieght / 2);
                    Pango.CairoHelper.ShowLayout(g, layout);
                }
            }

            return true;
        }

    }

    public class LabelTool : ToolBase
    {
        private readonly LabelToolWidget m_widget;

        internal override ToolWidget Widget { get { return m_widget; } }


        public LabelTool(string key)
            : base(key)
        {
            m_widget = new LabelToolWidget(this);
        }


        /// <summary>
        /// Follows the widget's current width, so it changes after Text is set or the widget is
        /// redrawn.
        /// </summary>
        public override int WidthResolved
        {
            get
            {
                return this.Widget.Size.Width;
            }
        }
    }
}
