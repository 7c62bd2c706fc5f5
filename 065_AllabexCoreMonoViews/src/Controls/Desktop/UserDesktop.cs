/*
 * Hosts bookmark items as child controls on a scrollable surface, lets the user select them with a
 * dashed frame dragged with the left button, and edits an item's caption in place. MouseDown fixes
 * the frame's anchor, MouseMove rebuilds the frame and marks the items it touches, MouseUp clears
 * it, and Paint draws it while it is non-empty. Clicking an item puts a caption label at child
 * index 0; clicking that item again, or clicking the label, swaps it for a multiline editor. Enter
 * or losing focus writes the text back and raises Save. SetParamsDesktop derives ItemSize and
 * ImageSize from a desktop bookmark, and Add and RefreshPropertyItem apply them to items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.MonoControls;
using Allabex.Core.Configuration;
using Allabex.Core.Views.Events;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    public class UserDesktop : MonoUserControl
    {
        /// <summary>
        /// Raised by RemoveEditTextBox after an edited caption has been written to the item and to
        /// its DesktopItem tag.
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Relays each item's Selected event, and is raised by Default with an UnselectAllItem
        /// argument.
        /// </summary>
        public event EventHandler Selected;

        public const int LabelPadding = 0;

        /// <summary>
        /// Replaced by MouseMove, set to null by a background click, and cleared and refilled by
        /// the SelectedItems getter, which recreates it when null.
        /// </summary>
        List<KSDesktopItem> m_selectedItems;

        Rectangle m_drawRectangle;

        /// <summary>
        /// Set only by MouseDown; MouseMove measures the frame from here.
        /// </summary>
        Point m_pointBeginMove;
        /// <summary>
        /// Rebuilt from Controls on every read, so it holds only the KSDesktopItem children present
        /// at that moment; every caller gets the same list instance, which the next read clears.
        /// </summary>
        public List<KSDesktopItem> Items
        {
            get
            {
                m_items.Clear();
                foreach (var item in Controls)
                {
                    var obj = item as KSDesktopItem;

                    if (obj != null)
                    {
                        m_items.Add(obj);
                    }
                }

                return m_items;
            }
        }

        public List<string> Groups { get; set; }

        Size m_sizeItem;

        List<KSDesktopItem> m_items;

        /// <summary>
        /// Built from each item's SelectItem flag at the time of reading, not from the list
        /// MouseMove stored.
        /// </summary>
        public List<KSDesktopItem> SelectedItems
        {
            get
            {
                if (m_selectedItems == null) m_selectedItems = new List<KSDesktopItem>(); else m_selectedItems.Clear();
                foreach (var item in Controls)
                {
                    var obj = item as KSDesktopItem;

                    if (obj != null && obj.SelectItem)
                    {
                        m_selectedItems.Add(obj);
                    }
                }

                return m_selectedItems;
            }
        }

        public Color LabelFore { get; set; }

        public int LabelLine { get; set; }

        KSDesktopItem m_selectItem;

        Font m_labelFont;
        public Font LabelFont
        {
            get
            {
                // Falls back to the platform configuration font whenever the field is unset or was
                // set to null.
                return m_labelFont ?? (m_labelFont = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font);
            }
            set
            {
                m_labelFont = value;
            }
        }

               

        public Size OldItemRatio { get; set; }

        public Size ItemSize {
            get
            {
                return m_sizeItem;
            }
            // Clamps each dimension on its own into the SizeItemMin..SizeItemMax range, so a width
            // below the minimum is raised while an in-range height is kept unchanged.
            set
            {
                var width = value.Width;
                var height = value.Height;

                if (value.Height < BookmarkConstants.SizeItemMin.Height)
                {
                    height = BookmarkConstants.SizeItemMin.Height;
                }
                else if (value.Height > BookmarkConstants.SizeItemMax.Height)
                {
                    height = BookmarkConstants.SizeItemMax.Height;
                }

                if (value.Width < BookmarkConstants.SizeItemMin.Width)
                {
                    width = BookmarkConstants.SizeItemMin.Width;
                }
                else if (value.Width > BookmarkConstants.SizeItemMax.Width)
                {
                    width = BookmarkConstants.SizeItemMax.Width;
                }

                m_sizeItem = new Size(width, height);
            }
        }

        public DesktopView View { get; set; }

        public bool ShowGroups { get; set; }

        public Rectangle DrowRectangle {
            get {
                return m_drawRectangle;
            }
            set {
                m_drawRectangle = value;
            }
        }

        public Point BeginMovePoint { get; set; }

        public Point BeginMovePointCursor { get; set; }

        public Size ImageSize { get; set; }

        public bool HighLevel  { get; set; }



        public bool ReadOnly { get; set; }

        private System.ComponentModel.IContainer components = null;

        public UserDesktop()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            // default(Size) is 0x0, so the clamping setter starts ItemSize at SizeItemMin.
            ItemSize = default(Size);
            Groups = new List<string>();
            m_items = new List<KSDesktopItem>();
            m_selectedItems = new List<KSDesktopItem>();
            LabelFont = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            LabelLine = 2;
            // InitializeComponent has already run, so this copies its white background.
            LabelFore = BackColor;
            ImageSize = new Size(32,32);
            HighLevel = true;

            AutoScroll = true;
            DoubleBuffered = true;

            // Removing each handler before adding it keeps it from being attached twice if this
            // setup runs again.
            MouseClick -= UserDesktop_MouseClick;
            MouseClick += UserDesktop_MouseClick;

            MouseMove -= KSDesktop_MouseMove;
            MouseMove += KSDesktop_MouseMove;

            MouseDown -= KSDesktop_MouseDown;
            MouseDown += KSDesktop_MouseDown;

            MouseUp -= KSDesktop_MouseUp;
            MouseUp += KSDesktop_MouseUp;

            Paint -= KSDesktop_Paint;
            Paint += KSDesktop_Paint;
        }

        void KSDesktop_MouseUp(object sender, MonoMouseEventArgs e)
        {
            // An empty frame makes Paint skip drawing; Refresh repaints at once so the dashed
            // frame disappears.
            m_drawRectangle = Rectangle.Empty;

            Refresh();
        }

        void KSDesktop_Paint(object sender, PaintEventArgs e)
        {
            // Rectangle.Empty means no drag is under way.
            if (m_drawRectangle == Rectangle.Empty) return;

            using (var p = new Pen(Color.Black, 1))
            {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                e.Graphics.DrawRectangle(p, m_drawRectangle);
            }
        }

        void KSDesktop_MouseMove(object sender, MonoMouseEventArgs e)
        {
            // The frame is anchored at m_pointBeginMove. When the cursor is right of or below the
            // anchor the frame grows from the anchor; otherwise its origin follows the
            // cursor and the size is measured back to the anchor. Example: anchor at
            // X=100, cursor at X=60 gives x=60, width=100-60=40.
            if (e.Button == MouseButtons.Left)
            {
                var x = Math.Min(m_pointBeginMove.X, e.X);
                var y = Math.Min(m_pointBeginMove.Y, e.Y);

                var width = Math.Abs(e.X - m_pointBeginMove.X);
                var height = Math.Abs(e.Y - m_pointBeginMove.Y);

                m_drawRectangle = new Rectangle(x, y, width, height);

                // The selection is rebuilt on every move, so items the frame no longer touches get
                // SelectItem false again. DrawLine is told whether the drag runs downward.
                m_selectedItems = new List<KSDesktopItem>();
                foreach (var item in Items)
                {
                    var rectItem = new Rectangle(item.Location, item.Size);
                    item.SelectItem = m_drawRectangle.IntersectsWith(rectItem);
                    if (item.SelectItem)
                    {
                        item.DrawLine(m_pointBeginMove.Y < e.Y, m_drawRectangle);
                        m_selectedItems.Add(item);
                    }                  
                }
            }

            Invalidate();
        }

        void KSDesktop_MouseDown(object sender, MonoMouseEventArgs e)
        {
            // The frame starts with zero size at the press point; UserDesktop_MouseClick treats a
            // zero width or height as a plain click rather than a drag.
            m_pointBeginMove = new Point(e.X, e.Y);
            m_drawRectangle = new Rectangle(e.X, e.Y, 0, 0);

            Invalidate();
        }

        public void Add(KSDesktopItem item, Image image)
        {
            // Duplicates are matched by Content.ID; an item whose ID is already present is ignored
            // entirely, with no handlers, image or geometry applied.
            var isExist = false;
            foreach (var ctrl in Controls)
            {
                var obj = ctrl as KSDesktopItem;
                if (obj != null && ((KSDesktopItem)ctrl).Content.ID == item.Content.ID)
                {
                    isExist = true;
                }
            }

            if (!isExist)
            {
                item.MouseClick -= item_MouseClick;
                item.MouseClick += item_MouseClick;

                item.MouseDoubleClick -= item_MouseDoubleClick;
                item.MouseDoubleClick += item_MouseDoubleClick;

                item.Selected -= item_Selected;
                item.Selected += item_Selected;

                Items.Add(item);
                Controls.Add(item);

                item.Image = image;
                // A one-pixel inset on each side keeps the item inside its ItemSize cell at
                // Position. Example: Position (10,20) with ItemSize 80x60 gives Location (11,21)
                // and Size 78x58.
                item.Location = new Point(item.Position.X + 1, item.Position.Y + 1);
                item.Size = new Size(ItemSize.Width - 2, ItemSize.Height - 2);

                item.LabelColor = LabelFore;
                item.LabelFont = LabelFont;
                // The image area spans the whole item width, with its height taken from ImageSize.
                item.ImageSize = new Size(item.Size.Width, ImageSize.Height);
            }
        }

        void item_Selected(object sender, EventArgs e)
        {
            if (Selected != null) Selected(sender, e);
        }

        /// <summary>
        /// Reapplies the same one-pixel inset as Add after the items' Position values have changed.
        /// </summary>
        public void ChangePosition(List<KSDesktopItem> list)
        {
            foreach (var item in list)
            {
                item.Location = new Point(item.Position.X + 1, item.Position.Y + 1);
            }
        }

        void item_MouseClick(object sender, MonoMouseEventArgs e)
        {
            // Items are expected to raise MouseClick with DesktopMouseEventArgs whose Source is
            // the item; any other argument type makes these casts throw.
            var desktopEventArgs = (DesktopMouseEventArgs)e;
            var item = (KSDesktopItem)desktopEventArgs.Source;

            // A second click on the already selected item (same Content.ID) opens editing on a
            // left click with the TextBox flag. A click on another item removes the old caption
            // label and shows a read-only one.
            if (m_selectItem != null && item.Content.ID == m_selectItem.Content.ID)
            {
                if (e.Button == MouseButtons.Left && desktopEventArgs.TextBox) ShowLabelBox(item, true);
            }
            else
            {
                if (Controls.Count > 0) RemoveLabelBox(Controls[0]);
                if (desktopEventArgs.TextBox) ShowLabelBox(item, false);
            }

            m_selectItem = item;

            // Re-raises the click on the desktop; UserDesktop_MouseClick ignores it because the
            // arguments are DesktopMouseEventArgs.
            OnMouseClick(e);
        }

        void item_MouseDoubleClick(object sender, MonoMouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        void UserDesktop_MouseClick(object sender, MonoMouseEventArgs e)
        {
            // Only a plain left click on the background, with no drag frame of nonzero area,
            // clears the selection.
            if (e.Button == MouseButtons.Left && !(e is DesktopMouseEventArgs))
            {
                if (m_drawRectangle == Rectangle.Empty || m_drawRectangle.Width == 0 || m_drawRectangle.Height == 0)
                {
                    m_selectedItems = null;
                    Default();
                }
            }
        }

        public void Default()
        {
            m_selectItem = null;

            foreach (var item in Items)
            {
                item.Default();
            }

            // The caption label and editor are always inserted at child index 0, so only
            // Controls[0] is checked. An editor that still has its Tag commits its text here.
            if (Controls.Count > 0)
            {
                RemoveEditTextBox(Controls[0]);
                RemoveLabelBox(Controls[0]);
            }

            if (Selected != null) Selected(this, new DesktopEventArgs(DesktopEnum.UnselectAllItem) { SelectItem = false });
        }

        /// <summary>
        /// The label spans the item's width and grows downward from the item's label area. Its Tag
        /// keeps the item and the creation time that ultraLabel_MouseClick uses to detect a double
        /// click.
        /// </summary>
        public void ShowLabelBox(KSDesktopItem item, bool autoEdit)
        {
            var ultraLabel = new MonoLabel()
            {
                Appearance =
                {
                    TextHAlign = MonoHAlign.Center
                },
                Location = new Point(item.Location.X, item.Location.Y + item.LabelLocation.Y),
                AutoSize = true,
                Text = item.Content.Name,
                MaximumSize = new Size(item.Width, 0),
                MinimumSize = new Size(item.Width, item.LabelSize.Height),
                Font = LabelFont,
                Tag = new object[] {item, DateTime.Now}
            };

            if (autoEdit)
            {
                // If an auto-sized label already sits at index 0, that label is edited. Otherwise
                // the new label is placed at index 0, and when editing is allowed it is taken out
                // again and the editor takes that slot.
                var label = Controls[0] as MonoLabel;

                if (label != null && label.AutoSize)
                {
                    if (HighLevel && !ReadOnly) ShowEditBox(label);
                }
                else
                {
                    Controls.Add(ultraLabel);
                    Controls.SetChildIndex(ultraLabel, 0);

                    if (HighLevel && !ReadOnly)
                    {
                        Controls.Remove(ultraLabel);
                        ShowEditBox(ultraLabel);
                    }
                }
            }
            else
            {
                // Only this read-only caption gets a click handler; a label that was swapped for
                // an editor does not.
                ultraLabel.MouseClick -= ultraLabel_MouseClick;
                ultraLabel.MouseClick += ultraLabel_MouseClick;

                Controls.Add(ultraLabel);
                Controls.SetChildIndex(ultraLabel, 0);
            }
        }

        void ultraLabel_MouseClick(object sender, MonoMouseEventArgs e)
        {
            var label = (MonoLabel)sender;
            var param = (object[])label.Tag;
            var item = (KSDesktopItem)param[0];
            var t = (DateTime)param[1];

            // A click within 400 ms of the label's creation counts as a double click. Example: the
            // first item click creates the label, and a click on it 250 ms later selects the item
            // and raises MouseDoubleClick.
            if ((DateTime.Now - t).TotalMilliseconds < 400)
            {
                item.SelectItem = true;

                OnMouseDoubleClick(e);
            }
            else
            {
                // Otherwise the label is removed, though not disposed. A left click opens the
                // editor in its place when editing is allowed; any other button is re-raised as a
                // desktop click, with Y shifted down by the item's image height and Source set to
                // the item.
                Controls.Remove(label);

                if (e.Button == MouseButtons.Left)
                {
                    if (HighLevel && !ReadOnly) ShowEditBox(label);
                }
                else
                {
                    var y = e.Y + item.ImageSize.Height;
                    var newEventArgs = new DesktopMouseEventArgs(e.Button, e.Clicks, e.X, y, e.Delta)
                    {
                        Source = item
                    };

                    OnMouseClick(newEventArgs);
                }
            }
        }

        /// <summary>
        /// Only auto-sized MonoLabels are removed and disposed; any other child at index 0 is left
        /// in place.
        /// </summary>
        public void RemoveLabelBox(object sender)
        {
            var label = sender as MonoLabel;

            if (label != null && label.AutoSize)
            {
                Controls.Remove(label);
                label.Dispose();
            }
        }

        /// <summary>
        /// The editor takes the label's location, size and Tag (item and time). Its font is 0.8
        /// point smaller than the label's, in the LabelFont family, and RemoveEditTextBox disposes
        /// that font.
        /// </summary>
        public void ShowEditBox(object sender)
        {
            var label = (MonoLabel)sender;
            var textEditor = new MonoTextEditor()
            {
                Text = label.Text,
                Appearance =
                {
                    TextHAlign = MonoHAlign.Center,
                    TextVAlign = MonoVAlign.Top
                },
                Location = label.Location,
                Multiline = true,
                Size = label.Size,
                Tag = label.Tag,
                Font = new Font(LabelFont.FontFamily, label.Font.Size - 0.8f)
            };

            // Enter commits, Escape cancels, and losing focus commits through RemoveEditTextBox.
            textEditor.KeyPress -= textEditor_KeyPress;
            textEditor.KeyPress += textEditor_KeyPress;

            textEditor.Leave -= textEditor_Leave;
            textEditor.Leave += textEditor_Leave;

            Controls.Add(textEditor);
            Controls.SetChildIndex(textEditor, 0);
            textEditor.Focus();
            textEditor.SelectAll();
        }

        public void RemoveEditTextBox(object sender)
        {
            var textEditor = sender as MonoTextEditor;

            if (textEditor != null)
            {
                var param = textEditor.Tag as object[];

                // A null Tag means Escape cancelled the edit, so the text is not saved and no
                // label is restored; the editor is still removed and disposed.
                if (param != null)
                {
                    var item = (KSDesktopItem)param[0];
                    item.LabelText = textEditor.Text;
                    ((DesktopItem)item.Tag).Name = textEditor.Text;

                    if (Save != null) Save(sender, new EventArgs());

                    // After the save, a fresh read-only label shows the new name.
                    ShowLabelBox(item, false);
                }

                Controls.Remove(textEditor);
                // The font is read before Dispose because ShowEditBox created it for this editor
                // alone.
                var editorFont = textEditor.Font;
                textEditor.Dispose();
                editorFont.Dispose();
            }
        }

    

        void textEditor_Leave(object sender, EventArgs e)
        {
            RemoveEditTextBox(sender);
        }

        void textEditor_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            // Leave is unhooked first so that a focus change while the editor is removed does not
            // run RemoveEditTextBox a second time.
            if (e.KeyChar == '\r')
            {
                ((MonoTextEditor)sender).Leave -= textEditor_Leave;
                RemoveEditTextBox(sender);
            }
            else if (e.KeyChar == (char)27)
            {
                ((MonoTextEditor)sender).Leave -= textEditor_Leave;
                ((MonoTextEditor)sender).Tag = null;
                // The Tag was cleared just above, so when Default reaches RemoveEditTextBox the
                // typed text is dropped; Default also clears the whole selection.
                Default();
            }
        }

        /// <summary>
        /// Tries the exact point, then its four diagonal neighbours one pixel away, and returns the
        /// first hit. This lets a point on a one-pixel border between items still resolve to an
        /// item.
        /// </summary>
        public KSDesktopItem GetItemAt(int x, int y)
        {
            var item = GetChildAtPoint(new Point(x, y));
            if (item != null) return item;
            item = GetChildAtPoint(new Point(x + 1, y + 1));
            if (item != null) return item;
            item = GetChildAtPoint(new Point(x - 1, y + 1));
            if (item != null) return item;
            item = GetChildAtPoint(new Point(x - 1, y - 1));
            if (item != null) return item;
            item = GetChildAtPoint(new Point(x + 1, y - 1));
            if (item != null) return item;
            return null;
        }

        private KSDesktopItem GetChildAtPoint(Point point)
        {
            // The hit test uses Position, not the inset Location, with inclusive bounds, and the
            // first match in child order wins. Example: Position (10,20) with Size 78x58 matches x
            // from 10 to 88 and y from 20 to 78.
            return Items.FirstOrDefault(desktopitem =>
                 desktopitem.Position.X <= point.X &&
                 desktopitem.Position.Y <= point.Y &&
                 desktopitem.Position.X + desktopitem.Size.Width >= point.X &&
                 desktopitem.Position.Y + desktopitem.Size.Height >= point.Y);
        }

        /// <summary>
        /// Matches by Content.ID and returns the desktop's own instance, which may be a different
        /// object from the argument.
        /// </summary>
        public KSDesktopItem GetItem(KSDesktopItem item)
        {
            foreach (var ctrl in Controls)
            {
                var obj = ctrl as KSDesktopItem;
                if (obj != null && ((KSDesktopItem)ctrl).Content.ID == item.Content.ID)
                {
                    return (KSDesktopItem)ctrl;
                }
            }

            return null;
        }

        public void RefreshItems(List<KSDesktopItem> li)
        {
            foreach (var i in li)
            {
                i.SetPosition(i.Position);
            }
        }

        public void SetParamsDesktop(DesktopBookmark mainDesktop)
        {
            LabelFont = mainDesktop.Font;
            LabelLine = mainDesktop.LabelLine;
            LabelFore = mainDesktop.FontColor;

            // Any other enum value leaves ImageSize unchanged.
            switch (mainDesktop.SizeImage)
            {
                case DesktopItemSize.Small:
                    ImageSize = BookmarkConstants.SmallImage;
                    break;
                case DesktopItemSize.Medium:
                    ImageSize = BookmarkConstants.MiddleImage;
                    break;
                case DesktopItemSize.Large:
                    ImageSize = BookmarkConstants.BigImage;
                    break;
            }

            // The bookmark's font is filled from configuration before its height is read below;
            // LabelFont above falls back to the same font through its getter.
            if (mainDesktop.Font == null) mainDesktop.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            // Height is label lines times font height, plus image height, plus 7. Example: 2 lines
            // of a 15-pixel font with a 32-pixel image gives 69, which the ItemSize setter then
            // clamps.
            ItemSize = new Size(mainDesktop.LabelWidthText, LabelLine * mainDesktop.Font.Height + ImageSize.Height + 7);
        }

        /// <summary>
        /// Reapplies the current geometry and font to the desktop's instance with the same
        /// Content.ID, using the argument's Position; it does nothing when no such item is present.
        /// </summary>
        public void RefreshPropertyItem(KSDesktopItem ksDesktopItem)
        {
            var ms = GetItem(ksDesktopItem);
            if (ms == null) return;

            ms.Location = new Point(ksDesktopItem.Position.X + 1, ksDesktopItem.Position.Y + 1);
            ms.Size = new Size(ItemSize.Width - 2, ItemSize.Height - 2);
            ms.LabelFont = LabelFont;
            ms.LabelSize = ms.Size;
            ms.ImageSize = new Size(ms.Size.Width, ImageSize.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs before Initialize in the constructor, so the white BackColor is set by the time
        /// LabelFore copies it.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImageLayout = MonoImageLayout.Center;
            this.Name = "UserDesktop";
            this.Size = new Size(348, 487);
            this.ResumeLayout(false);
        }
    }
}
