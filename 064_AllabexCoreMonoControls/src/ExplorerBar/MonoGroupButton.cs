/*
 * Renders an explorer bar group header as an EventBox holding an HBox with an icon, a bold label
 * that starts hidden and a close image that starts hidden. The expose handler lets the base draw
 * first and then fills the whole allocation with a state-dependent gradient. Because that fill
 * covers what the base drew, the icon and, when shown, the text are painted again on top by hand.
 * Enter and leave events switch between Prelight and the previous state. Image changes in the
 * group's header appearance replace the icon.
 */
using System;
using Gtk;
using Gdk;
using Pango;
using Cairo;
using System.Drawing;

using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    class MonoGroupButton: EventBox
    {
        private readonly Gtk.Image m_image;
        private readonly Gtk.Label m_label;
        private readonly Gtk.HBox m_container;
        private readonly Gtk.EventBox m_closeButton;

        private readonly MonoExplorerBarGroup m_ownerGroup;

        /// <summary>
        /// The owning group, set once by the constructor.
        /// </summary>
        public MonoExplorerBarGroup Group{ get { return m_ownerGroup; } }

        public bool ShowCloseButton
        {
            get
            {
                return m_closeButton.Visible;
            }
            set
            {
                // NoShowAll is toggled together with Visible. While the button is hidden, a
                // ShowAll on a parent cannot make it visible again.
                if (value)
                {
                    m_closeButton.NoShowAll = false;
                    m_closeButton.Visible = true;
                }
                else
                {
                    m_closeButton.NoShowAll = true;
                    m_closeButton.Visible = false;
                }
            }
        }

        public new bool  Visible
        {
            get
            {
                return base.Visible;
            }
	        set 
	        {
                // VisibleWindow follows Visible. The bar is refreshed only when the group is
                // attached to one.
                base.Visible = value;
                base.VisibleWindow = value;
                if (!(m_ownerGroup.ExplorerBar == null))
                    m_ownerGroup.ExplorerBar.Refresh();
            }
        }

        public bool ShowLabel
        {
            get
            {
                return m_label.Visible;
            }
            set
            {
                // Xpad is 5 when the label is shown and 0 when hidden. ShowLabel also picks the
                // icon's x offset in OnExposeEvent.
                if (value)
                {
                    m_label.NoShowAll = false;
                    m_label.Visible = true;
                    m_label.Xpad = 5;
                }
                else
                {
                    m_label.NoShowAll = true;
                    m_label.Visible = false;
                    m_label.Xpad = 0;
                }
            }
        }

        public string Text
        {
            get 
            {
                return m_label.LabelProp;
            }
            set 
            {
                // The label parses markup, so the text is escaped like the constructor's.
                m_label.LabelProp = GLib.Markup.EscapeText(value);
            }
        }

        public Gdk.Pixbuf Picture
        {
            get { return m_image.Pixbuf; }
            set { m_image.Pixbuf = value; }
        }
        #region Initialize

        /// <summary>
        /// The state before the pointer entered. It is restored on leave unless the button is
        /// Selected by then.
        /// </summary>
        StateType m_lastState = StateType.Normal;
        public MonoGroupButton(MonoExplorerBarGroup owner)
        {
            this.HeightRequest = 24;
            m_ownerGroup = owner;
            // Reading HeaderAppearance creates the appearance holder if needed, so this
            // subscription always has a target.
            m_ownerGroup.Settings.AppearancesSmall.HeaderAppearance.SubObjectPropChanged += HeaderAppearanceSubObjectPropChanged;

            
            m_container = new HBox(false, 0);
            m_container.Show();

            // The stock New icon is shown until the header appearance reports an Image change.
            m_image = new Gtk.Image(this.RenderIcon(Gtk.Stock.New, Gtk.IconSize.SmallToolbar, null));
            m_image.Show();
            m_image.Xalign = 0.5f;
            m_image.Yalign = 0.5f;

            m_label = new Gtk.Label(owner.Text);
            m_label.Hide();
            // The label starts hidden with NoShowAll set, so ShowLabel must be set to true before
            // it appears.
            m_label.NoShowAll = true;
            m_label.Xalign = 0f;
            m_label.UseMarkup = true;
            m_label.Yalign = 0.5f;

            // The markup overwrites the plain text set just above; owner.Text is escaped so
            // characters like '<' or '&' in it are shown as text.
            m_label.Markup = "<span color='#204D89'><b>" + GLib.Markup.EscapeText(owner.Text) + "</b></span>";
            m_closeButton = new Gtk.EventBox();
            m_closeButton.Hide();
            m_closeButton.NoShowAll = true;

            Gtk.Image closeImage = new Gtk.Image(Gtk.Stock.Close, Gtk.IconSize.SmallToolbar);
            closeImage.Show();
            m_closeButton.Add(closeImage);

            m_container.PackStart(this.m_image, false, false, 0);
            m_container.PackStart(m_label,true,true,0);
            m_container.PackStart(this.m_closeButton, false, false, 0);

            
            // This goes through the Visible setter defined here. That setter reads
            // m_ownerGroup.ExplorerBar, so m_ownerGroup must already be assigned above.
            this.Visible = true;

            this.Add(m_container);
       
        }

        #endregion

        #region Event handlers

        protected override bool OnEnterNotifyEvent(Gdk.EventCrossing evnt)
        {
            // The state is saved before switching to Prelight, so leave can return to it.
            m_lastState = this.State;
            this.State = StateType.Prelight;

            return base.OnEnterNotifyEvent(evnt);
        }
        protected override bool OnLeaveNotifyEvent(Gdk.EventCrossing evnt)
        {
            // A Selected state survives the pointer leaving. Any other state returns to the one
            // saved on enter.
            if (this.State != Gtk.StateType.Selected)
                this.State = this.m_lastState;
            return base.OnLeaveNotifyEvent(evnt);
        }
        protected override bool OnExposeEvent(Gdk.EventExpose evnt)
        {
            

            bool ret = base.OnExposeEvent (evnt);
            
            using (Cairo.Context cr = Gdk.CairoHelper.Create(evnt.Window))
            {

                // The gradient runs vertically from the top to the bottom of the allocation.
                using (Cairo.LinearGradient pat = new Cairo.LinearGradient(0.0, 0.0, 0.0, this.Allocation.Height))
                {
                    switch (this.State)
                    {
                        case Gtk.StateType.Selected:
                            {
                                pat.AddColorStop(0, new Cairo.Color(1.0, 0.95, 0.89, 1.0));
                                // The stops at 0.3 and 0.31 lie 1% apart, which gives an almost
                                // hard colour edge at 30% of the height. On a 24 px button that
                                // edge falls at about 7.2 px. The same layout repeats in each
                                // state.
                                pat.AddColorStop(0.3, new Cairo.Color(1.0, 0.76, 0.45, 1.0));
                                pat.AddColorStop(0.31, new Cairo.Color(1.0, 0.67, 0.25, 1.0));
                                pat.AddColorStop(1.0, new Cairo.Color(0.99, 0.85, 0.45, 1.0));

                            }
                            break;
                        case StateType.Prelight:
                            {
                                pat.AddColorStop(0, new Cairo.Color(1.0, 0.99, 0.96, 1.0));
                                pat.AddColorStop(0.3, new Cairo.Color(1.0, 0.88, 0.56, 1.0));
                                pat.AddColorStop(0.31, new Cairo.Color(1.0, 0.84, 0.4, 1.0));
                                pat.AddColorStop(1.0, new Cairo.Color(0.99, 0.89, 0.59, 1.0));
                            }
                            break;
                        default:
                            {
                                pat.AddColorStop(0, new Cairo.Color(0.96, 0.97, 1, 1.0));
                                pat.AddColorStop(0.3, new Cairo.Color(0.76, 0.86, 1, 1.0));
                                pat.AddColorStop(0.31, new Cairo.Color(0.67, 0.81, 1, 1.0));
                                pat.AddColorStop(1, new Cairo.Color(0.75, 0.85, 1, 1.0));
                            }
                        
                            break;
                    }
                    cr.Rectangle(0, 0, this.Allocation.Width, this.Allocation.Height);
                    cr.Pattern = pat;
                    // The fill covers the full allocation, drawn over whatever the base expose
                    // already painted.
                    cr.Fill();
                }
                if (this.Visible)
                {
                    // The icon is drawn 4 px from the top. It sits 2 px from the left when there
                    // is no label and 5 px when the label is shown.
                    if (!ShowLabel)
                        Gdk.CairoHelper.SetSourcePixbuf(cr, m_image.Pixbuf, 2, 4);
                    else
                        Gdk.CairoHelper.SetSourcePixbuf(cr,m_image.Pixbuf,5,4);
                    cr.Paint();

                    if (ShowLabel)
                    {
                        using (Gdk.GC textGC = new Gdk.GC(evnt.Window))
                        {
                            // Normal and Prelight use the same coloured text. Every other state,
                            // Selected included, uses black.
                            textGC.RgbFgColor = (State == StateType.Normal || State == StateType.Prelight) ? 
                                new Gdk.Color(64, 77, 137) : new Gdk.Color(0, 0, 0);
                            using (Pango.Layout layout = new Pango.Layout(this.CreatePangoContext())
                            {
                                Wrap = Pango.WrapMode.Word,
                                FontDescription = new FontDescription(),
                                Alignment = Pango.Alignment.Center
                            })
                            {
                                // This replaces the FontDescription set in the initializer. The
                                // size is in Pango units of 1024 per point, so 8 * 1024 is 8 pt
                                // bold.
                                layout.FontDescription = new FontDescription()
                                {
                                    Family = "Arial",
                                    Size = 8*1024,
                                    Weight = Weight.Bold
                                };
                                

                                // Text gives the label's displayed text without markup, so the
                                // span and bold tags are not drawn.
                                layout.SetText(m_label.Text);
                                int textWidth, textHeight;
                                layout.GetPixelSize(out textWidth, out textHeight);
                                // The text starts at x 26, beside the icon, and is centred
                                // vertically. For example, with a height of 24 and a text height
                                // of 12, y is 12 - 6 = 6.
                                this.GdkWindow.DrawLayout(textGC, 26, this.Allocation.Height / 2 - textHeight / 2, layout);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        void HeaderAppearanceSubObjectPropChanged (PropChangeInfo propchange)
        {
          
            // Only the Image property is handled. Every other header appearance change is ignored.
            switch (propchange.PropId.ToString())
            {
                case "Image":
                    // The new image is read back from the group's header appearance and converted
                    // to a Pixbuf through PNG encoding. Assigning Picture replaces the icon.
                    Picture = ImageUtils.ImageToPixbuf(this.m_ownerGroup.Settings.AppearancesSmall.HeaderAppearance.Image, System.Drawing.Imaging.ImageFormat.Png);
                    break;
            }
        }
        #endregion
    }
}
