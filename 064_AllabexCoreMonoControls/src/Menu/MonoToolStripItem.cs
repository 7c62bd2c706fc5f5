/*
 * Models a menu or tool-strip item as a component whose text and image are copied onto a
 * Gtk.ImageMenuItem created on first use. Other settings live in a bit-vector of flags, a property
 * store created on first use, and the component's event list. Clicks come from the Gtk item's
 * button-release event and are raised as the Click event. Owner and parent are separate links: the
 * public Owner setter goes through the owner's Items collection, SetOwner records the owner, and
 * repaint requests go to either the owner or the parent depending on the caller. Font and Enabled
 * fall back to, or combine with, the owner's values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Specialized;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Utils;
using System.Drawing.Imaging;
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls.Menu
{
    public abstract class MonoToolStripItem : Component
    {
        private string m_name;
        /// <summary>
        /// The default constructor only marks the item enabled; every other flag starts cleared.
        /// </summary>
        protected MonoToolStripItem() { state[stateEnabled] = true; }
        protected MonoToolStripItem(string text, Image image, EventHandler onClick) : this(text, image, onClick, null) { }
        protected MonoToolStripItem(string text, Image image, EventHandler onClick, string name)
            : this()
        {
            // A non-empty text creates the Gtk item here: it is built with the still-empty current
            // text, then the setter relabels it.
            this.Text = text;
            // The Image setter also pushes the picture to the Gtk item.
            this.Image = image;
            if (onClick != null)
                this.Click += onClick;
            this.Name = name;
        }
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        private Gtk.ImageMenuItem m_gtkMenuItem = null;
        /// <summary>
        /// Created on first use with the text current at that moment; the button-release handler is
        /// attached once, at creation, so each release on the Gtk item raises Click.
        /// </summary>
        internal Gtk.ImageMenuItem GtkMenuItem
        {
            get
            {
                if (m_gtkMenuItem == null)
                {
                    m_gtkMenuItem = new Gtk.ImageMenuItem(this.Text);
                    m_gtkMenuItem.ButtonReleaseEvent += GtkMenuItemActivated;
                }
                return m_gtkMenuItem;
            }
        }
        /// <summary>
        /// Holds the boolean flags; each mask below is the next bit after the one passed to
        /// CreateMask, so AllowDrop is 1, Visible 2, Enabled 4, MouseDownAndNoDrag 8, AutoSize 16,
        /// Pressed 32 and Selected 64.
        /// </summary>
        BitVector32 state = new BitVector32();
        static readonly int stateAllowDrop = BitVector32.CreateMask();
        static readonly int stateVisible = BitVector32.CreateMask(stateAllowDrop);
        static readonly int stateEnabled = BitVector32.CreateMask(stateVisible);
        static readonly int stateMouseDownAndNoDrag = BitVector32.CreateMask(stateEnabled);
        static readonly int stateAutoSize = BitVector32.CreateMask(stateMouseDownAndNoDrag);

        static readonly int statePressed = BitVector32.CreateMask(stateAutoSize);
        static readonly int stateSelected = BitVector32.CreateMask(statePressed);
        internal static readonly object EventEnabledChanged = new object();
        [DefaultValue(true)]
        public virtual bool Enabled
        {
            get
            {
                // Combines the item's own flag with the owner's state: if the own flag is true but
                // the owner is disabled, the result is false; with no owner, only the own flag
                // counts.
                bool parentEnabled = true;
                if (Owner != null) parentEnabled = Owner.Enabled;
                return state[stateEnabled] ? parentEnabled : false;
            }
            set
            {
                // Compares only the own flag, so setting true on an already-flagged item fires
                // nothing, even while the owner is disabled.
                if (state[stateEnabled] == value) return;
                state[stateEnabled] = value;
                // Disabling clears both the Selected and Pressed bits in one write, because the
                // combined mask covers both.
                if (!state[stateEnabled]) state[stateSelected | statePressed] = false;
                OnEnabledChanged(EventArgs.Empty);
                // Invalidate repaints through the parent, not the owner; with no parent nothing is
                // repainted.
                Invalidate();
            }
        }
        public event EventHandler EnabledChanged
        {
            add { Events.AddHandler(EventEnabledChanged, value); }
            remove { Events.RemoveHandler(EventEnabledChanged, value); }
        }
        protected virtual void OnEnabledChanged(EventArgs e)
        {
            RaiseEvent(EventEnabledChanged, e);
        }
        /// <summary>
        /// Looks up the delegate stored under the key in the component's event list; with no
        /// subscribers nothing runs.
        /// </summary>
        internal void RaiseEvent(object key, EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[key];
            if (handler != null) handler(this, e);
        }
        internal void InvalidateItemLayout(string affectedProperty)
        {
            InvalidateItemLayout(affectedProperty, true);
        }
        /// <summary>
        /// Only painting is acted on: the owner strip is invalidated when invalidatePainting is
        /// true and an owner is set; otherwise the call does nothing.
        /// </summary>
        internal void InvalidateItemLayout(string affectedProperty, bool invalidatePainting)
        {
            if (invalidatePainting && this.Owner != null)
                this.Owner.Invalidate();
        }
        protected virtual void OnParentChanged(MonoToolStrip oldParent, MonoToolStrip newParent) { }
        protected virtual void OnOwnerChanged(EventArgs e)
        {
        }
        void GtkMenuItemActivated(object sender, EventArgs e)
        {
            this.OnClick(new EventArgs());
        }
        /// <summary>
        /// Keys into the per-item property store for values kept outside fields.
        /// </summary>
        static readonly int PropFont = MonoPropertyStore.CreateKey();
        static readonly int PropTag = MonoPropertyStore.CreateKey();
        static readonly int PropText = MonoPropertyStore.CreateKey();
        static readonly int PropImage = MonoPropertyStore.CreateKey();
        internal static readonly object EventClick = new object();
        internal static readonly object EventText = new object();
        public virtual string Text
        {
            get
            {
                // Returns an empty string when no text has been stored.
                if (Properties.ContainsObject(PropText))
                    return (string)Properties.GetObject(PropText);
                return "";
            }
            set
            {
                // The comparison is against the stored text, so assigning the same text again
                // neither touches the Gtk label nor raises the text event.
                if (value != this.Text)
                {
                    // The Gtk label is updated only when the item's child is a Label whose text
                    // differs.
                    Gtk.Label lbl = GtkMenuItem.Child as Gtk.Label;
                    if (lbl != null && lbl.LabelProp != value)
                    {
                        lbl.LabelProp = value;
                    }
                    this.Properties.SetObject(MonoToolStripItem.PropText, value);
                    this.OnTextChanged(EventArgs.Empty);
                }
            }
        }
        public virtual Image Image
        {
            get
            {
                Image img = (Image)this.Properties.GetObject(PropImage);
                return img;
            }
            set
            {
                if (this.Image != value)
                {
                    Bitmap bitmap = value as Bitmap;
                    // Transparency is applied to the bitmap itself before it is stored. It is
                    // skipped for icons, for animated images, and when no transparent colour is
                    // set.
                    if (bitmap != null && ImageTransparentColor != Color.Empty)
                    {
                        if (bitmap.RawFormat.Guid != ImageFormat.Icon.Guid
                            && !ImageAnimator.CanAnimate(bitmap))
                        {
                            bitmap.MakeTransparent(ImageTransparentColor);
                        }
                        value = bitmap;
                    }
                    // The Gtk item gets a new Gtk.Image built from a pixbuf converted with the PNG
                    // format; a null image removes the picture.
                    GtkMenuItem.Image = value != null ? new Gtk.Image(ImageUtils.ImageToPixbuf(value, ImageFormat.Png)) : null;
                    this.Properties.SetObject(MonoToolStripItem.PropImage, value);
                    InvalidateItemLayout(MonoPropertyNames.Image);
                }
            }
        }
        /// <summary>
        /// Color.Empty means no transparency is applied.
        /// </summary>
        Color m_imageTransparentColor = Color.Empty;
        public Color ImageTransparentColor
        {
            get { return m_imageTransparentColor; }
            set
            {
                if (m_imageTransparentColor != value)
                {
                    m_imageTransparentColor = value;
                    // The current bitmap is changed in place, with the same icon and animation
                    // exclusions as the Image setter; setting Color.Empty later does not undo an
                    // earlier change.
                    Bitmap bitmap = this.Image as Bitmap;
                    if (bitmap != null && value != Color.Empty
                        && bitmap.RawFormat.Guid != ImageFormat.Icon.Guid
                        && !ImageAnimator.CanAnimate(bitmap))
                    {
                        bitmap.MakeTransparent(m_imageTransparentColor);
                    }
                    this.Invalidate();
                }
            }
        }
        MonoToolStrip m_owner;
        public MonoToolStrip Owner
        {
            get { return m_owner; }
            set
            {
                // m_owner is not assigned here: the item is removed from the old owner's Items and
                // added to the new owner's, and m_owner itself is changed only by SetOwner.
                if (this.m_owner != value)
                {
                    if (m_owner != null)
                    {
                        m_owner.Items.Remove(this);
                    }
                    if (value != null)
                    {
                        value.Items.Add(this);
                    }
                }
            }
        }
        /// <summary>
        /// Records the owner and, when the owner is cleared, also drops the parent link.
        /// </summary>
        internal void SetOwner(MonoToolStrip newOwner)
        {
            if (this.m_owner != newOwner)
            {
                // The effective font is captured first because Font falls back to the owner's
                // font. If the item has no font of its own, the old owner used font A and the new
                // one uses B, OnFontChanged fires.
                Font f1 = this.Font;
                this.m_owner = newOwner;
                if (newOwner == null)
                {
                    this.ParentInternal = null;
                }
                this.OnOwnerChanged(EventArgs.Empty);
                if (f1 != this.Font)
                {
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }
        public object Tag
        {
            get
            {
                if (Properties.ContainsObject(MonoToolStripItem.PropTag))
                    return m_propertyStore.GetObject(MonoToolStripItem.PropTag);
                return null;
            }
            set { this.Properties.SetObject(MonoToolStripItem.PropTag, value); }
        }
        MonoPropertyStore m_propertyStore = null;
        internal MonoPropertyStore Properties
        {
            // Created on first access, so reading any stored property allocates the store.
            get { return m_propertyStore ?? (m_propertyStore = new MonoPropertyStore()); }
        }
        protected virtual void OnClick(EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[EventClick];
            if (handler != null) handler(this, e);
        }
        public event EventHandler Click
        {
            add { this.Events.AddHandler(MonoToolStripItem.EventClick, value); }
            remove { this.Events.RemoveHandler(MonoToolStripItem.EventClick, value); }
        }
        /// <summary>
        /// Shared by every item that has neither its own font nor an owner font.
        /// </summary>
        static readonly Font s_defaultFont = new Font("Arial", 8);
        public virtual Font Font
        {
            get
            {
                Font font = (Font)this.Properties.GetObject(PropFont);
                if (font != null)
                {
                    return font;
                }
                else
                {
                    Font f2 = GetOwnerFont();
                    if (f2 != null)
                    {
                        return f2;
                    }
                }
                // With no own or owner font, a shared Arial 8 instance is returned.
                return s_defaultFont;
            }
            set
            {
                Font font = (Font)this.Properties.GetObject(PropFont);
                // OnFontChanged fires here only when the stored value changes; a change in the
                // inherited owner font is detected in SetOwner instead.
                if ((font != value))
                {
                    Properties.SetObject(PropFont, value);
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }
        private Font GetOwnerFont()
        {
            if (Owner != null) return Owner.Font;
            return null;
        }
        protected virtual void OnFontChanged(EventArgs e) { }
        protected virtual void OnTextChanged(EventArgs e)
        {
            // Text changes repaint the owner strip and then raise the handlers registered under
            // EventText.
            InvalidateItemLayout(MonoPropertyNames.Text);
            RaiseEvent(EventText, e);
        }

        MonoToolStrip m_parent = null;
        internal MonoToolStrip ParentInternal
        {
            get { return m_parent; }
            set
            {
                // OnParentChanged receives both the previous and the new parent, and fires only on
                // an actual change.
                if (this.m_parent != value)
                {
                    MonoToolStrip oldParent = m_parent;
                    m_parent = value;
                    OnParentChanged(oldParent, value);
                }
            }
        }

        public void Invalidate()
        {
            // Repaints through the parent strip only; an item with an owner but no parent is not
            // repainted here.
            if (ParentInternal != null)
            {
                ParentInternal.Invalidate();
            }
        }
    }
}
