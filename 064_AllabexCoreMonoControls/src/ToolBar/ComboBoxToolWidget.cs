/*
 * Builds a toolbar combo editor: a text entry and a drop-down arrow button packed in an HBox,
 * wrapped in an EventBox that draws its own one-pixel border. Pointer enter and leave on any of
 * these switch the container and entry between the Normal and Selected colours. The tool's edit
 * mode is the entry's keyboard focus. Pressing Enter or losing focus commits typed text to the
 * owning ComboBoxTool and raises BeforeToolExitEditMode, whose handlers may restore the old value
 * or keep editing. The arrow button raises BeforeToolDropdown and, unless cancelled, asks the
 * toolbars manager to show the tool's list popup.
 */
using Gdk;
using Cairo;
using System.Drawing;
using Allabex.Core.MonoControls.Utils;
using System.ComponentModel;
using Font = System.Drawing.Font;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// A ToolWidget with an editable entry and a dropDown button to display the list for this tool.
    /// </summary>
    public class ComboBoxToolWidget : ToolWidget
    {
        /// <summary>
        /// Cast to ComboBoxTool when edit mode ends, so the owner must be one by then.
        /// </summary>
        private ToolBase tool;
        private readonly BorderlessEntry m_entry;
        private readonly EventBoxButton m_buttonlistright;
        private readonly Gtk.EventBox m_mainContainer;
        private Font font;

        protected Font DefaultFont
        {
            // Each read builds a new Font.
            get { return new Font("Sans", 8.25f); }
        }
        /// <summary>
        /// The font used for the content text of the editor portion of the Control.
        /// </summary>
        public Font Font
        {
            get { return this.font; }
            set
            {
                this.font = value;
                // A null font is stored but leaves the entry's current font as it is.
                if (this.m_entry != null && value != null)
                    this.m_entry.ModifyFont(FontUtils.WinFontToMonoFont(value));
            }
        }

        /// <summary>
        /// Only its height is used, as the arrow button's height.
        /// </summary>
        readonly Size m_defaultSize = new Size(100, 20);

        public ComboBoxToolWidget(ToolBase ownerTool)
            : base(ownerTool)
        {
            tool = ownerTool;
            // The entry does not exist yet, so this only stores the font; the entry gets it once
            // it is built below.
            this.Font = DefaultFont;

                //Container
                Gtk.HBox m_container = new Gtk.HBox();
                m_container.Name = "m_container";
                
                    //Editor
                    m_entry = new BorderlessEntry();
                    m_entry.CanFocus = true;
                    m_entry.Name = "m_controleditor";
                    m_entry.WidthRequest = 100;

                    // The pale blue for Normal and white for Selected match the container's
                    // colours, so the hover handlers recolour both together.
                    m_entry.ModifyBase(Gtk.StateType.Normal, new Gdk.Color(234,242,251));
                    m_entry.ModifyBase(Gtk.StateType.Selected, new Gdk.Color(255, 255, 255));

                    m_entry.EnterNotifyEvent += HandleEnterNotifyEvent;
                    m_entry.LeaveNotifyEvent += HandleLeaveNotifyEvent;

                    m_entry.ModifyFont(FontUtils.WinFontToMonoFont(this.Font));
                    m_entry.TextInserted += m_controleditor_TextInserted;
                    m_entry.KeyPressEvent += EntryKeyPressEvent;
                    // The entry is the tool's editor: Enter, or focus leaving it (Tab, a click away),
                    // ends its edit.
                    m_entry.Activated += (o, e) => ExitEditMode();
                    m_entry.FocusOutEvent += (o, e) => ExitEditMode();

                    m_container.PackStart(m_entry, true, true, 0);
                    
                    //EventBoxButton
                    m_buttonlistright = new EventBoxButton();
                    m_buttonlistright.BorderEdges = BorderEdges.Left;
                    m_buttonlistright.BorderWidth = 1;
                    m_buttonlistright.Name = "m_buttonlistright";
                    m_buttonlistright.HeightRequest = m_defaultSize.Height;
                    m_buttonlistright.WidthRequest = 16;

                    // The arrow image comes from a resource embedded in this assembly.
                    m_buttonlistright.Pixbuf = Pixbuf.LoadFromResource(@"Allabex.Core.MonoControls.Images.DropDownComboEditor.png");


                    m_buttonlistright.EnterNotifyEvent += HandleEnterNotifyEvent;
                    m_buttonlistright.LeaveNotifyEvent += HandleLeaveNotifyEvent;
                    
                    // The click path runs through ListDropDown to OnPopupClick.
                    m_buttonlistright.Clicked += ListDropDown;

                    m_container.PackStart(m_buttonlistright, false, false, 0);

                m_mainContainer = new Gtk.EventBox();
                    m_mainContainer.Add(m_container);
                
                m_mainContainer.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(234, 242, 251));
                m_mainContainer.ModifyBg(Gtk.StateType.Selected, new Gdk.Color(255, 255, 255));
                m_mainContainer.ModifyBg(Gtk.StateType.Active, new Gdk.Color(255, 255, 255));

                m_mainContainer.ExposeEvent += new Gtk.ExposeEventHandler(MainContainerExposeEvent);
                
                
                m_mainContainer.EnterNotifyEvent += HandleEnterNotifyEvent;
                m_mainContainer.LeaveNotifyEvent += HandleLeaveNotifyEvent;

            this.AddWidget(this.m_mainContainer, true, true, 0);
            // Size
            Size = new Size(100, 25);
        }
                /// <summary>
                /// Written only by the SelectionStart setter and read only by the SelectionLength
                /// setter. Setting SelectionStart alone does not move the selection; setting
                /// SelectionStart = 2 and then SelectionLength = 3 selects positions 2 to 5.
                /// </summary>
                int selectionStart = 0;

                /// <summary>
                /// Gets/Sets the starting position of text selected.
                /// </summary>
                /// <seealso cref="SelectionLength"/>
                public int SelectionStart
                {
                    // Reports the entry's live selection start, not the stored selectionStart.
                    get
                    {
                         int ret = 0;
                         int end = 0;
                        this.m_entry.GetSelectionBounds(out ret, out end);
                    
                        return ret;
                    }
                    set
                    {
                        this.selectionStart = value;
                    }
                }


                 /// <summary>
                 /// Gets/Sets the number of characters selected in the text.
                 /// </summary>
                 /// <seealso cref="SelectionStart"/>
                public int SelectionLength
                {
                    get
                    {
                         int ret = 0;
                         int end = 0;
                        this.m_entry.GetSelectionBounds(out ret, out end);
                    
                        return end - ret;
                    }
                    set
                    {
                        this.m_entry.SelectRegion(this.selectionStart, this.selectionStart + value);
                    }
                }


        /// <summary>
        /// The text shown and typed in the entry.
        /// </summary>
        public string Text
        {
            get { return this.m_entry.Text; }
            set { this.m_entry.Text = value; }
        }

        MonoEmbeddableEditorBase editor;
        /// <summary>
        /// Starts as an empty string, so an entry left empty matches it and ending the edit raises
        /// no event.
        /// </summary>
        object m_value = string.Empty;


        public MonoEmbeddableEditorBase Editor
        {
            get
            {
                return this.editor;
            }
            set
            {
                this.editor = value;
            }
        }

        public object Value
        {
            get
            {
                    return this.m_value;
            }
            set 
            {
                // The operator compares object references, so an equal but distinct string still
                // rewrites the entry text.
                if (this.m_value == value)
                    return;
                // A null value clears the entry text.
                m_entry.Text = value == null ? string.Empty : value.ToString();
                this.m_value = value;
            }
        }

        private bool isEnteringEditMode;
        [DefaultValue(true)]
        public bool IsEnteringEditMode
        {
            get
            {
                return this.isEnteringEditMode;
            }
            set
            {
                this.isEnteringEditMode = value;
            }
        }
        
        // The tool's edit mode is its entry's keyboard focus: the box left loses it, which ends
        // that box's edit.
        internal void EnterEditMode()
        {
            m_entry.GrabFocus();
        }

        void m_controleditor_TextInserted(object o, Gtk.TextInsertedArgs args)
        {
        }

        // Text typed over the value becomes the tool's value, then BeforeToolExitEditMode is raised; a
        // handler's RestoreOriginalValue puts the value from before the edit back, its Cancel keeps the
        // tool in edit mode (the entry takes the focus back).
        void ExitEditMode()
        {
            // Both Enter and focus-out land here; unchanged text, such as value "abc" and entry
            // "abc", returns without raising the event.
            if (m_entry.Text == m_value.ToString())
                return;
            ComboBoxTool comboTool = (ComboBoxTool)tool;
            // Captured before the typed text is assigned, so RestoreOriginalValue can put it back.
            object original = comboTool.Value;
            comboTool.Value = m_entry.Text;
            BeforeToolExitEditModeEventArgs args = new BeforeToolExitEditModeEventArgs(tool, false, false);
            this.Owner.ToolbarsManager.FireEvent(ToolbarEventIds.BeforeToolExitEditMode, args);
            // Arguments are read after FireEvent returns, so handlers set RestoreOriginalValue and
            // Cancel on this same instance. The two flags are independent: a cancel keeps the
            // typed value unless a restore is also requested.
            if (args.RestoreOriginalValue)
                comboTool.Value = original;
            if (args.Cancel)
                comboTool.IsInEditMode = true;
        }


    #region EventHandlers
        
        void ListDropDown (object sender, System.EventArgs e)
        {
            this.OnPopupClick();
        }

        void MainContainerExposeEvent(object sender, Gtk.ExposeEventArgs args)
        {
            Gtk.Widget widgetparent = sender as Gtk.Widget;    
            // The context draws on the container's own window and is disposed when the block ends.
            using (Cairo.Context gr = Gdk.CairoHelper.Create(widgetparent.GdkWindow))
            {
                // Antialiasing is off and the size is reduced by one, so the stroke's right and
                // bottom edges stay inside the allocation. For a box 100 pixels wide, the right
                // edge is drawn 99 pixels from the start point.
                gr.Antialias = Cairo.Antialias.None;
                gr.LineWidth = 1;
                gr.SetSourceRGB(171 / 255.0, 193 / 255.0, 222 / 255.0);
                gr.Rectangle(CairoUtil.ZeroPoint.X,
                        CairoUtil.ZeroPoint.Y
                        , widgetparent.Allocation.Width - 1
                        , widgetparent.Allocation.Height - 1);
                gr.Stroke();
            }
        }

        void HandleEnterNotifyEvent(object o, Gtk.EnterNotifyEventArgs args)
        {
            // Both widgets switch to Selected so the entry base and the container background turn
            // white together.
            this.m_mainContainer.State = Gtk.StateType.Selected;
            this.m_entry.State = Gtk.StateType.Selected;
        }

        void HandleLeaveNotifyEvent(object o, Gtk.LeaveNotifyEventArgs args)
        {
            this.m_mainContainer.State = Gtk.StateType.Normal;
            this.m_entry.State = Gtk.StateType.Normal;
        }
        #endregion

        public void OnPopupClick()
        {
            // BeforeToolDropdown is raised before the list popup is shown; a handler may cancel it.
            BeforeToolDropdownEventArgs args = new BeforeToolDropdownEventArgs(tool, null);
            // No second value is passed to the event arguments; the popup is skipped only if a
            // handler sets Cancel.
            this.Owner.ToolbarsManager.FireEvent( ToolbarEventIds.BeforeToolDropdown, args );
            if (args.Cancel)
                return;

			// Show the popup at an empty point so that it picks its default position.
			this.Owner.ToolbarsManager.ShowToolbarListPopup(new Point(),tool);
        }
    }
}
