/*
 * Hosts desktop item controls (KSDesktopItemBase children) on a scrollable, double-buffered
 * surface and forwards their events outward. Items and SelectedItems are rebuilt from Controls
 * each time they are read, so the child controls are the only lasting record of what is on the
 * desktop. Mouse down starts a selection rectangle, Paint draws it while it is not empty, and
 * mouse up clears it. A left click that does not come from an item and has no dragged area clears
 * every selection through Default. Item Save and Selected events, plus the desktop's own drag
 * events, are re-raised as Save, Selected, DesktopDragDrop and DesktopDragOver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers.Desktop;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Customization;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Properties;
using Allabex.Core.Views.Events;

using BookmarkConstants = Allabex.Core.DomainObjects.Bookmark.BookmarkConstants;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    /// <summary>
    /// Рабочий стол
    /// </summary>
    public class UserDesktop2 : MonoUserControl
    {
        /// <summary>
        /// Событие излучается при сохранении рабочего стола.
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Событие наступает когда выбирается элемент.
        /// </summary>
        public event EventHandler Selected;

        /// <summary>
        /// Наступает при перетаскивании
        /// </summary>
        public event EventHandler DesktopDragDrop;

        /// <summary>
        /// Наступает когда перетаскивается объект над рабочим столом
        /// </summary>
        public event EventHandler DesktopDragOver;

        /// <summary>
        /// Отступ названия от иконки
        /// </summary>
        public const int LabelPadding = 0;

        /// <summary>
        /// Reused by SelectedItems; it may be set to null on a background click, and the getter
        /// recreates it in that case.
        /// </summary>
        private List<KSDesktopItemBase> m_selectedItems;
        /// <summary>
        /// Selection rectangle in client coordinates; Rectangle.Empty means nothing is drawn.
        /// </summary>
        private Rectangle m_drawRectangle;
        private Point m_pointBeginMove;
        private Size m_sizeItem;
        /// <summary>
        /// Backing list handed out by Items; the same instance is cleared and refilled on every
        /// read.
        /// </summary>
        private List<KSDesktopItemBase> m_items;
        private Font m_labelFont;

        /// <summary>
        /// Элементы рабочего стола
        /// </summary>
        public List<KSDesktopItemBase> Items
        {
            get
            {
                // Because the list is refilled here, any reference obtained from an earlier read
                // changes to match the current Controls on the next read, and additions made to it
                // are lost.
                m_items.Clear();

                foreach (var item in Controls)
                {
                    var deskTopItem = item as KSDesktopItemBase;
                    if (deskTopItem != null)
                    {
                        m_items.Add(deskTopItem);
                    }
                }

                return m_items;
            }
        }

        /// <summary>
        /// Список групп рабочего стола
        /// </summary>
        public List<string> Groups { get; set; }

        /// <summary>
        /// Выделенные элементы
        /// </summary>
        public List<KSDesktopItemBase> SelectedItems
        {
            get
            {
                // Handles the null left by UserDesktop_MouseClick; otherwise the existing list is
                // cleared and reused.
                if (m_selectedItems == null)
                    m_selectedItems = new List<KSDesktopItemBase>();
                else
                    m_selectedItems.Clear();

                foreach (var item in Controls)
                {
                    var deskTopItem = item as KSDesktopItemBase;
                    // Selection state lives on each item's SelectItem flag, so this list is always
                    // derived from the child controls.
                    if (deskTopItem != null && deskTopItem.SelectItem)
                    {
                        m_selectedItems.Add(deskTopItem);
                    }
                }

                return m_selectedItems;
            }
        }

        /// <summary>
        /// Цвет надписи
        /// </summary>
        public Color LabelFore { get; set; }

        /// <summary>
        /// Количество строк для отображения надписи
        /// </summary>
        public int LabelLine { get; set; }

        /// <summary>
        /// Шрифт надписи
        /// </summary>
        public Font LabelFont 
        {
            get
            {
                // Lazy fallback: when no font has been set, or null was assigned, the configured
                // platform font is loaded and cached.
                return m_labelFont ?? (m_labelFont = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font);
            }
            set
            {
                m_labelFont = value;
            }     
        }

        /// <summary>
        /// Прямоуголник выделения
        /// </summary>
        public Rectangle DrowRectangle
        {
            get
            {
                return m_drawRectangle;
            }
            set
            {
                m_drawRectangle = value;
            }
        }

        /// <summary>
        /// Размер иконки элемента рабочего стола
        /// </summary>
        public Size ItemSize
        {
            get
            {
                return m_sizeItem;
            }
            set
            {
                // Each dimension is clamped independently into the range from SizeItemMin to
                // SizeItemMax. For example, Initialize assigns default(Size), 0x0, which becomes
                // SizeItemMin on both axes.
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

        /// <summary>
        /// Старые размеры
        /// </summary>
        public Size OldItemRatio { get; set; }

        /// <summary>
        /// Отображение рабочего стола
        /// </summary>
        public DesktopView View { get; set; }

        /// <summary>
        /// Отображать группы
        /// </summary>
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Начало перемещения элемента панели
        /// </summary>
        public Point BeginMovePoint { get; set; }

        /// <summary>
        /// Текущая точка курсора
        /// </summary>
        public Point BeginMovePointCursor { get; set; }

        /// <summary>
        /// Размер изображения
        /// </summary>
        public Size ImageSize { get; set; }

        /// <summary>
        /// Выделение светлого цвета
        /// </summary>
        public bool HighLevel { get; set; }

        /// <summary>
        /// Можно ли изменять элементы рабочего стола
        /// </summary>
        public bool ReadOnly { get; set; }

        private IContainer components = null;

        /// <summary>
        /// Рабочий стол
        /// </summary>
        public UserDesktop2()
        {
            // InitializeComponent must run first because Initialize copies BackColor, which is set
            // to White there, into LabelFore.
            InitializeComponent();
            Initialize();
        }    

        /// <summary>
        /// Инициализация рабочего стола
        /// </summary>
        private void Initialize()
        {
            AllowDrop = true;
            // Goes through the clamping setter, so the item size starts at SizeItemMin rather than
            // zero.
            ItemSize = default(Size);
            Groups = new List<string>();

            m_items = new List<KSDesktopItemBase>();
            m_selectedItems = new List<KSDesktopItemBase>();

            LabelFont = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            LabelLine = 2;
            LabelFore = BackColor;
            ImageSize = new Size(32, 32);
            HighLevel = true;
            AutoScroll = true;
            DoubleBuffered = true;

            // Each handler is detached before it is attached, so calling Initialize again does not
            // subscribe the same handler twice.
            DragDrop -= UserDesktop2_DragDrop;
            DragDrop += UserDesktop2_DragDrop;
            DragOver -= UserDesktop2_DragOver;
            DragOver += UserDesktop2_DragOver;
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

        /// <summary>
        /// Mouse Up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KSDesktop_MouseUp(object sender, MonoMouseEventArgs e)
        {
            // Ending the press removes the selection rectangle, and Refresh repaints at once so
            // the rectangle disappears.
            m_drawRectangle = Rectangle.Empty;
            Refresh();
        }

        /// <summary>
        /// Paint
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KSDesktop_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn while no selection is active.
            if (m_drawRectangle == Rectangle.Empty) return;

            // The area is filled with a translucent light blue (alpha 70), then outlined with a
            // 1-pixel solid blue pen. The pen and brush are disposed after drawing.
            using (var screenPen = new Pen(Color.FromArgb(51, 153, 255), 1.0f))
            {
                using (Brush br = new SolidBrush(Color.FromArgb(70, 155, 194, 239)))
                    e.Graphics.FillRectangle(br, m_drawRectangle);
                e.Graphics.DrawRectangle(screenPen, m_drawRectangle);
            }
        }

        /// <summary>
        /// Перемещение мыши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KSDesktop_MouseMove(object sender, MonoMouseEventArgs e)
        {
            // Only requests a repaint; in this class the rectangle's size changes only through
            // DrowRectangle.
            Invalidate();
        }

        /// <summary>
        /// Mouse down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KSDesktop_MouseDown(object sender, MonoMouseEventArgs e)
        {
            m_pointBeginMove = new Point(e.X,e.Y);
            // Starts a zero-area rectangle at the press point. UserDesktop_MouseClick treats zero
            // width or height as a plain click.
            m_drawRectangle = new Rectangle(e.X,e.Y,0,0);
            Invalidate();
        }

        /// <summary>
        /// Добавить изображение на рабочий стол
        /// </summary>
        /// <param name="item">Изображение</param>
        /// <param name="image">Иконка объекта</param>
        public void Add(KSDesktopItemBase item, Image image)
        {
            // Duplicates are detected by ID across all current child items, not by reference. An
            // item whose ID is already present is ignored entirely.
            bool exists = false;

            foreach (var controlItem in Controls)
            {
                var deskTopItem = controlItem as KSDesktopItemBase;
                if (deskTopItem != null && ((KSDesktopItemBase)controlItem).ID == item.ID)
                {
                    exists = true;
                }
            }
        
            if (!exists)
            {
                item.AllowDrag = true;
                // Detach-then-attach keeps one subscription per handler even if the same item
                // object was wired before.
                item.MouseUp -= item_MouseUp;
                item.MouseUp += item_MouseUp;
                item.MouseDoubleClick -= item_MouseDoubleClick;
                item.MouseDoubleClick += item_MouseDoubleClick;
                item.Selected -= item_Selected;
                item.Selected += item_Selected;
                item.Save -= item_Save;
                item.Save += item_Save;

                Items.Add(item);

                // Adding to Controls is what makes the item appear in later reads of Items and
                // SelectedItems.
                Controls.Add(item);
            }
        }

        /// <summary>
        /// Сохранение
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_Save(object sender, EventArgs e)
        {
            // Re-raised with the item as sender, so subscribers can tell which item asked to be
            // saved.
            if (Save != null) Save(sender, e);
        }

        /// <summary>
        /// Выбрано
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_Selected(object sender, EventArgs e)
        {
            if (Selected != null) Selected(sender, e);
        }

        /// <summary>
        /// Change position
        /// </summary>
        /// <param name="list"></param>
        public void ChangePosition(List<KSDesktopItemBase> list)
        {
            foreach (var item in list)
            {
                // Places the control 1 pixel inside its Position cell, the same offset
                // RefreshPropertyItem uses.
                item.Location = new Point(item.Position.X + 1, item.Position.Y + 1);
            }
        }

        /// <summary>
        /// Mouse Up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_MouseUp(object sender, MonoMouseEventArgs e)
        {
            // Only item events carrying DesktopMouseEventArgs are forwarded. Their type lets
            // UserDesktop_MouseClick recognise them and skip clearing the selection.
            var args = e as DesktopMouseEventArgs;
            if (args == null) return;

            OnMouseClick(e);
        }

        /// <summary>
        /// Twice click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_MouseDoubleClick(object sender, MonoMouseEventArgs e)
        {
            // Exposes an item double click as this desktop's MouseDoubleClick, with the item's
            // event arguments.
            OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Left mouse click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserDesktop_MouseClick(object sender, MonoMouseEventArgs e)
        {
            // Reacts only to left clicks on the background itself; clicks relayed from items are
            // DesktopMouseEventArgs and are excluded.
            if (e.Button == MouseButtons.Left && !(e is DesktopMouseEventArgs))
            {
                // A click with no dragged area deselects everything. For example, a press at
                // (10,20) leaves the rectangle at (10,20,0,0); its width is 0, so Default runs.
                if (m_drawRectangle == Rectangle.Empty || m_drawRectangle.Width == 0 || m_drawRectangle.Height == 0 )
                {
                    m_selectedItems = null;
                    Default();
                }
            }
        }

        /// <summary>
        /// Default set
        /// </summary>
        public void Default()
        {
            // Clears the flag on every child item; SelectedItems will then be empty.
            foreach (var item in Items)
            {
                item.SelectItem = false;
            }
            
            // Raised with the desktop as sender and SelectItem false, so subscribers can tell a
            // desktop-wide deselect from an item's own Selected event.
            if (Selected != null) Selected(this, new DesktopTreeEventArgs(DesktopEnum.DesktopClick)
            {
                SelectItem = false
            });
        }

        /// <summary>
        /// Remove editbox
        /// </summary>
        /// <param name="sender"></param>
        public void RemoveEditTextBox(object sender)
        {
            // Expects the inline editor's Tag to be an object array whose first element is a
            // KSDesktopItem2 whose Tag is a DesktopNode. Other shapes make the casts throw
            // InvalidCastException.
            var txt = sender as MonoControls.MonoGtkEditors.MonoTextEditor;
            if (txt != null)
            {
                var arr = txt.Tag as object[];
                if (arr != null)
                {
                    var desktopItem = (KSDesktopItem2)arr[0];
                    // The new text is written both to the visible label and to the underlying
                    // node's Name before Save is raised, so the saved data matches the screen.
                    desktopItem.LabelText = txt.Text;
                    ((DesktopNode)desktopItem.Tag).Name = txt.Text;
                    if (Save != null) Save(sender,new EventArgs());
                }

                // The editor is removed whether or not its Tag held an item.
                Controls.Remove(txt);
            }
        }

        /// <summary>
        /// Удалить выделенные элементы
        /// </summary>
        public void RemoveItems()
        {
            // SelectedItems is read once by the foreach. Items.Remove refills m_items, not the
            // list being enumerated, so removing inside the loop does not disturb it.
            if (SelectedItems.Count > 0)
            {
                foreach (var item in SelectedItems)
                {
                    Controls.Remove(item);
                    Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Item at
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public KSDesktopItemBase GetItemAt(int x, int y)
        {
            // Tries the exact point first, then the four diagonal neighbours in the order (+1,+1),
            // (-1,+1), (-1,-1), (+1,-1). The first hit wins, which gives a 1-pixel diagonal
            // tolerance.
            var item = GetChildAtPoint(new Point(x,y));
            if (item != null) return item;
            else
            {
                item = GetChildAtPoint(new Point(x + 1, y + 1 ));
                if (item != null) return item;
                else
                {
                    item = GetChildAtPoint(new Point(x - 1, y + 1));
                    if (item != null) return item;
                    else
                    {
                        item = GetChildAtPoint(new Point(x - 1, y - 1));
                        if (item != null) return item; 
                        else
                        {
                            item = GetChildAtPoint(new Point(x + 1, y - 1));
                            if (item != null) return item; else return null;
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// Item by point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private KSDesktopItemBase GetChildAtPoint(Point point)
        {
            // Hit testing uses each item's Position and Size with inclusive edges. For example,
            // Position (10,10) and Size (78,68) match x from 10 to 88 and y from 10 to 78.
            // Overlapping items resolve to the first one in Controls order.
            return Items.FirstOrDefault(desktopitem =>
                                        desktopitem.Position.X <= point.X && desktopitem.Position.Y <= point.Y &&
                                        desktopitem.Position.X + desktopitem.Size.Width >= point.X &&
                                        desktopitem.Position.Y + desktopitem.Size.Height >= point.Y);
        }

        /// <summary>
        /// Получить элемент рабочего стола
        /// </summary>
        public KSDesktopItemBase GetItem(KSDesktopItemBase item)
        {
            // Matches by ID and returns the first child with that ID, or null when none matches.
            foreach (var controlItem in Controls)
            {
                var deskTopItem = controlItem as KSDesktopItemBase;
                if (deskTopItem != null && ((KSDesktopItemBase)controlItem).ID == item.ID)
                {
                    return (KSDesktopItemBase)controlItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Обновить присутствующие панели
        /// </summary>
        /// <param name="li"></param>
        public void RefreshItems(List<KSDesktopItemBase> li)
        {
            foreach (var item in li)
            {
                // Each item re-applies its own stored Position through SetPosition.
                item.SetPosition(item.Position);
            }
        }

        /// <summary>
        /// Установить параметры рабочего стола
        /// </summary>
        public void SetParamsDesktop(DesktopTreeOutcome mainDesktop)
        {
            LabelLine = 2;
            LabelFore = Color.Black;
            // Resets label and image defaults for the small-icon layout before the cell height is
            // derived from them.
            ImageSize = BookmarkConstants.SmallImage;
            Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            // Height covers LabelLine text lines plus the image plus 7 pixels, then passes through
            // the clamping setter. For instance, with Font.Height 13 and a 16-pixel image:
            // 2*13+16+7 = 49.
            ItemSize = new Size(BookmarkConstants.SizeItemMin.Width, LabelLine * Font.Height + ImageSize.Height + 7);
        }

        /// <summary>
        /// Refresh properties
        /// </summary>
        /// <param name="KSDesktopItemBase"></param>
        public void RefreshPropertyItem(KSDesktopItemBase KSDesktopItemBase)
        {
            // Returns quietly when no item has this ID. A match that is not a KSDesktopItem2 makes
            // the cast throw.
            KSDesktopItem2 control = (KSDesktopItem2)GetItem(KSDesktopItemBase);
            if (control == null) return;
            control.Location = new Point(KSDesktopItemBase.Position.X + 1, KSDesktopItemBase.Position.Y + 1);
            // Shrinking by 2 together with the +1 offset leaves a 1-pixel margin on every side.
            // For example, ItemSize 80x70 gives a 78x68 control.
            control.Size = new Size(ItemSize.Width - 2, ItemSize.Height - 2);
            control.LabelFont = LabelFont;
            control.LabelSize = control.Size;
            // The image area spans the full control width and the desktop's ImageSize height; the
            // label area is given the whole control size.
            control.ImageSize = new Size(control.Size.Width, ImageSize.Height);
        }
        
        #region Override

        /// <summary>
        /// Перетаскивние
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserDesktop2_DragDrop(object sender, MonoDragEventArgs e)
        {
            // Routed through the public OnDragDrop, so outside code can raise DesktopDragDrop the
            // same way.
            OnDragDrop(sender, e);        
        }

        /// <summary>
        /// Перетаскивание
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserDesktop2_DragOver(object sender, MonoDragEventArgs e)
        {
            // Forwarded with the original sender and arguments, so subscribers can inspect the
            // dragged data.
            if (DesktopDragOver != null) DesktopDragOver(sender, e);
        }

        /// <summary>
        /// OnDragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnDragDrop(object sender,MonoDragEventArgs args)
        {
            // Raises DesktopDragDrop only when there is a subscriber; otherwise the drop is
            // ignored.
            if (DesktopDragDrop != null) DesktopDragDrop(sender,args);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal and only when it
            // exists, before the base control's cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = MonoImageLayout.Center;
            this.Name = "UserDesktop2";
            this.Size = new System.Drawing.Size(335, 300);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
