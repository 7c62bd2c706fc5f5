/*
 * A GTK button that shows a pixbuf through a Gtk.Image placed inside an ImageHolder, and paints
 * the system control colour behind that pixbuf whenever OS themes are set to False. Initialize
 * builds the image and holder once, from the constructor. After that, UseOsThemes, Pixbuf and
 * OnStyleSet each apply or clear the holder's background colour from the current useOsThemes and
 * pixbuf. The sizing registration lr is started after the widget is shown and stopped before it is
 * hidden, and reset when the pixbuf changes. On the first draw that has a parent window it is
 * registered, and the holder then takes the parent's background colour.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
using Gdk;
using Gtk;
using System.Drawing.Imaging;

    // ButtonWidget doesn't use an Image object - pixbufs are the only thing supported
    public class ButtonWidget : Button
    {
        /// <summary>
        /// Starts as Default; only False makes the holder paint the control colour behind the
        /// pixbuf.
        /// </summary>
        private MonoDefaultableBoolean useOsThemes = MonoDefaultableBoolean.Default;
        private ButtonStyle buttonStyle = (ButtonStyle)Enum.Parse(typeof(ButtonStyle), "Normal");
        private Gdk.Pixbuf pixbuf;
        private Gtk.Image buttonImage;
        private ImageHolder holder;

        public ButtonWidget()
            : base()
        {
            Initialize();
        }

        protected override void OnStyleSet(Style previous_style)
        {
            base.OnStyleSet(previous_style);
            // holder is assigned only in Initialize, so the null check covers a style change that
            // arrives before it; with themes off the control colour is applied again after each
            // style change.
            if (holder != null && useOsThemes == MonoDefaultableBoolean.False)
                holder.SetBackgroundColour(pixbuf, System.Drawing.SystemColors.Control);
        }

        private void Initialize()
        {
            buttonImage = new Gtk.Image();
           
            ShadowType = ShadowType.In;
            // The holder takes the button's ShadowType when it is built, so ShadowType is set to
            // In first.
            holder = new ImageHolder(buttonImage, ShadowType);
            Add(holder);

            holder.CornerMask = CornerMask.NoCorner;
            // xalign 1.0 and yalign 0.5 put the image at the right edge, centred vertically.
            buttonImage.SetAlignment(1.0f, 0.5f);

            CanFocus = false;
            holder.Show();
        }

        public void PerformClick()
        {
            Activate();
        }

        public MonoDefaultableBoolean UseOsThemes
        {
            get { return this.useOsThemes; }
            set
            {
                // Setting the same value returns early, so the holder is not repainted.
                if (this.useOsThemes == value)
                {
                    return;
                }
                // Rejects integers cast to MonoDefaultableBoolean that are none of its three named
                // values.
                if (value != MonoDefaultableBoolean.Default && value != MonoDefaultableBoolean.False && value != MonoDefaultableBoolean.True)
                {
                    throw new ArgumentException("The value must be a valid MonoDefaultableBoolean value", "value");
                }

                this.useOsThemes = value;
                // With no pixbuf nothing is coloured; the next Pixbuf set applies the stored
                // setting.
                if (pixbuf != null)
                {
                    if (useOsThemes == MonoDefaultableBoolean.False)
                    {
                        holder.SetBackgroundColour(pixbuf, System.Drawing.SystemColors.Control);
                    }
                    else
                    {
                        holder.ClearBackgroundColour(pixbuf);
                    }
                }
            }
        }

        public MonoUIElementButtonStyle ButtonStyle
        {
            get { return (MonoUIElementButtonStyle)this.buttonStyle; }
            set
            {
                // Only Borderless changes the widget; any other style is stored but leaves
                // ShadowType and Relief as they are.
                if (value != ButtonStyle)
                {
                    // Casts between the two enum types by underlying value.
                    this.buttonStyle = (ButtonStyle)value;

                    switch(value)
                    {
                        case MonoUIElementButtonStyle.Borderless:
                            ShadowType = ShadowType.None;
                            Relief = ReliefStyle.None;
                            break;
                    }
                }
            }
        }

        public Gdk.Pixbuf Pixbuf
        {
            get
            {
                return pixbuf;
            }
            set
            {
                pixbuf = value;
                // The holder is cleared before the colour is reapplied, so with themes not False
                // the new pixbuf has no background colour.
                holder.Clear();

                if (useOsThemes == MonoDefaultableBoolean.False)
                    holder.SetBackgroundColour(pixbuf, System.Drawing.SystemColors.Control);
                lr.Reset();
                buttonImage.Pixbuf = value;
            }
        }

        protected override void OnDrawn()
        {
            base.OnDrawn();

            // ParentWindow is null until the widget is realized, and IsRegistered keeps the parent
            // colour lookup to one successful registration.
            if (ParentWindow != null && !lr.IsRegistered)
            {
                if (lr.Register(this))
                {
                    holder.SetBackgroundColour(Allabex.Core.MonoControls.LinkUtils.LinkUtils.GetParentBackgroundColour(this));
                }
            }
        }

        private LayoutRegisterForSizing lr = new LayoutRegisterForSizing();

        protected override void OnShown()
        {
            base.OnShown();

            // Registration starts after the base handler has run, while OnHidden stops it before
            // its base handler.
            lr.LayoutRegisterForSizingStart();
        }

        protected override void OnHidden()
        {
            lr.LayoutRegisterForSizingStop();

            base.OnHidden();
        }
    }
}
