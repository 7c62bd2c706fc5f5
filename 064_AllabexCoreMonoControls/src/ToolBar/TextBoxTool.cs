/*
 * Provides a toolbar tool that hosts a borderless single-line text entry. TextBoxTool builds its
 * TextBoxToolWidget in the constructor and passes Text and IsInEditMode straight to that widget's
 * entry. The widget turns edits into ToolValueChanged and key presses into ToolKeyDown then
 * ToolKeyPress on the ToolbarsManager, and paints a one-pixel frame.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls.ToolBar
{
    #region TextBoxToolWidget

    public class TextBoxToolWidget : ToolWidget
    {
        private BorderlessEntry m_controleditor;
        private readonly ToolBase m_owner;

        public TextBoxToolWidget(ToolBase tool)
            : base(tool)
        {
            // 
            // m_controleditor
            // 
            m_controleditor = new BorderlessEntry();
            m_controleditor.CanFocus = true;
            m_controleditor.Name = "m_controleditor";
            m_controleditor.KeyPressEvent += ControleditorKeyPressEvent;
            // Every text change, including one made through the Text setter, raises
            // ToolValueChanged. The lambda reads m_owner when the event fires, not when it is
            // attached, and does nothing while the tool has no ToolbarsManager.
            m_controleditor.Changed += (sender, e) => { if (m_owner.ToolbarsManager != null) m_owner.ToolbarsManager.FireEvent(ToolbarEventIds.ToolValueChanged, new ToolEventArgs(m_owner)); };

            // The entry is packed after the caption label and expands to take the remaining width.
            AddWidget(m_controleditor, true, true, 0);
            m_controleditor.ShowAll();
            m_controleditor.SetSizeRequest(50, 25);
            // Size applies the same 50x25 request to the event box and its inner box.
            this.Size = new Size(50, 25);

            m_owner = tool;
        }

        public string Text
        {
            get { return m_controleditor.Text; }
            set { m_controleditor.Text = value; }
        }

        public bool IsInEditMode
        {
            get { return m_controleditor.IsEditable; }
            set { m_controleditor.IsEditable = value; }
        }

        #region Events

        [GLib.ConnectBefore]
        private void ControleditorKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
        {
            // Because this handler connects before the entry's own, a ToolKeyPress marked handled
            // in EntryKeyPressEvent keeps the character out of the entry.
            this.Owner.ToolbarsManager.FireEvent(ToolbarEventIds.ToolKeyDown, new ToolKeyEventArgs(m_owner, MonoKeysConverter.FromGdk(args.Event)));
            EntryKeyPressEvent(o, args);
        }
        #endregion Events

        #region ExposeEvent
        protected override bool OnExposeEvent(Gdk.EventExpose evnt)
        {
            var evt_area = this.Allocation;

            // Grab our shared graphics context
            using (var cr = Gdk.CairoHelper.Create(evnt.Window))
            {

                cr.Antialias = Cairo.Antialias.None;
                cr.LineWidth = 1;

                cr.SetSourceRGB(0.6705882352941176, 0.7568627450980392, 0.8705882352941177);
                // The width and height are reduced by 1 so the one-pixel stroke stays inside the
                // widget area; antialiasing is off to keep the line crisp.
                cr.Rectangle(Core.MonoControls.Utils.CairoUtil.ZeroPoint.X, Core.MonoControls.Utils.CairoUtil.ZeroPoint.Y, evt_area.Width - 1, evt_area.Height - 1);
                cr.Stroke();
            }
            // Returns true without calling the base handler.
            return true;
        }
        #endregion
    }
    #endregion TextBoxToolWidget

    #region TextBoxTool
    public class TextBoxTool : ToolBase
    {
        private readonly TextBoxToolWidget m_widget;

        internal override ToolWidget Widget
        {
            get { return m_widget; }
        }

        public TextBoxTool(string key) : base(key)
        {
            m_widget = new TextBoxToolWidget(this);
        }

        public string Text
        {
            // Widget returns the TextBoxToolWidget created in the constructor, so this cast does
            // not yield null.
            get { return (this.Widget as TextBoxToolWidget).Text; }
            set { (this.Widget as TextBoxToolWidget).Text = value; }
        }

        public bool IsInEditMode
        {
            get { return (this.Widget as TextBoxToolWidget).IsInEditMode; }
            set { (this.Widget as TextBoxToolWidget).IsInEditMode = value; }
        }
    }
    #endregion TextBoxTool
}
