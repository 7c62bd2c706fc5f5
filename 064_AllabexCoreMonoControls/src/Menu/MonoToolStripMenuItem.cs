/*
 * Specialises the drop-down item into a menu entry whose label and enabled state are read from and
 * written to the Gtk menu item directly. The check state is kept as an integer in the property
 * store. Changing the check state raises CheckedChanged and then CheckStateChanged; the separate
 * Checked flag is a plain field and raises nothing.
 */
using System;
using Allabex.Core.MonoControls.Binding;
using System.ComponentModel;
using Gtk;

namespace Allabex.Core.MonoControls.Menu
{
    public class MonoToolStripMenuItem : MonoToolStripDropDownItem
    {
        private bool m_checked;

        public MonoToolStripMenuItem(string text) : base(text, null, new MonoToolStripItem[0]) { }
        public MonoToolStripMenuItem(string text, System.Drawing.Image image) : base(text, image, (System.EventHandler)null) { }
        public MonoToolStripMenuItem(string text, System.Drawing.Image image, System.EventHandler onClick) : base(text, image, onClick) { }
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // An existing label child is relabelled; an item with no child gets a new Label.
                // Either way the text is shown before the base setter stores it.
                if (GtkMenuItem.Child is Gtk.Label)
                {
                    (GtkMenuItem.Child as Gtk.Label).LabelProp = value;
                }

                if (GtkMenuItem.Child == null)
                {
                    var itm = GtkMenuItem;
                    var lbl = new Gtk.Label();
                    lbl.LabelProp = value;
                    itm.Add(lbl);
                }
                base.Text = value;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled here is the Gtk item's Sensitive flag: unlike the base property it
                // ignores the owner, leaves the base flag untouched and raises no EnabledChanged.
                return GtkMenuItem.Sensitive;
            }
            set
            {
                GtkMenuItem.Sensitive = value;
            }
        }

        /// <summary>
        /// Independent of CheckState: setting one does not update the other.
        /// </summary>
        public bool Checked
        {
            get { return m_checked; }
            set { m_checked = value; }
        }

        [DefaultValue(CheckState.Unchecked)]
        [Bindable(true)]
        public CheckState CheckState
        {
            get
            {
                bool found = false;
                object state = Properties.GetInteger(PropCheckState, out found);
                // With no stored value the state is Unchecked, matching the DefaultValue
                // attribute.
                if (!found) return CheckState.Unchecked;
                return (CheckState)state;
            }
            set
            {
                // Assigning the current state returns early, so neither change event fires.
                if (value == this.CheckState) return;
                Properties.SetInteger(PropCheckState, (int)value);
                OnCheckedChanged(EventArgs.Empty);
                OnCheckStateChanged(EventArgs.Empty);
            }
        }
        static readonly int PropCheckState = MonoPropertyStore.CreateKey();
        static readonly object EventCheckedChanged = new object();
        public event EventHandler CheckedChanged
        {
            add { Events.AddHandler(EventCheckedChanged, value); }
            remove { Events.RemoveHandler(EventCheckedChanged, value); }
        }
        static readonly object EventCheckStateChanged = new object();
        public event EventHandler CheckStateChanged
        {
            add { Events.AddHandler(EventCheckStateChanged, value); }
            remove { Events.RemoveHandler(EventCheckStateChanged, value); }
        }
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            EventHandler onCheckedChanged = (EventHandler)Events[EventCheckedChanged];
            if (onCheckedChanged == null) return;
            onCheckedChanged(this, e);
        }
        protected virtual void OnCheckStateChanged(EventArgs e)
        {
            EventHandler onCheckStateChanged = (EventHandler)Events[EventCheckStateChanged];
            if (onCheckStateChanged == null) return;
            onCheckStateChanged(this, e);
        }
    }
}
