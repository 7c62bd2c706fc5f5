/*
 * Base class for desktop icon controls: it wraps one inner MonoDesktopItemBase, keeps its
 * DesktopNode in Tag, and turns the inner control's mouse and drag events into selection, moves
 * and click events. Initialize copies the node's ID, image key, position and size, then wires the
 * inner handlers. ItemMouseDown selects the item and starts a drag carrying the parent desktop's
 * SelectedItems. MoveItems shifts each dragged item by the cursor offset from the desktop's
 * BeginMovePointCursor. The fields m_mouseDragDropDown and m_countMouseMove carry the
 * press-and-move state between these handlers, and derived classes override Default,
 * SelectOneItem, GetEventArgs and the mouse handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.MonoControls;
using Allabex.Core.GtkStyling;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    [Serializable]
    public class KSDesktopItemBase : MonoUserControl
    {
        /// <summary>
        /// Light blue used as the background of the temporary caption label added by
        /// KSDesktopItem2.
        /// </summary>
        public static readonly Color ColorSelect = Color.FromArgb(196, 221, 250);

        /// <summary>
        /// Selected is raised by SelectOneItem(true); Save is raised after a drop on an item that
        /// is not a user item.
        /// </summary>
        public event System.EventHandler Selected;
        public event System.EventHandler Save;

        public Guid ID
        { get; set; }
        /// <summary>
        /// The node is kept in Tag; setting it also names the control after the node's NodeId.
        /// </summary>
        public DesktopNode Content
        {
            get { return ((DesktopNode)Tag); }
            set
            {
                Tag = value;
                Name = ((DesktopNode)Tag).NodeId;
            }
        }
        /// <summary>
        /// Inner control created in InitializeComponent that holds the image, text and selection
        /// look; most mouse and drag events come from it.
        /// </summary>
        protected MonoDesktopItemBase DesktopItemBase;

        /// <summary>
        /// Press state: 0 after a left click, 1 after a left press, and 2 once a pressed item has
        /// moved enough while not blocked and while it has a parent.
        /// </summary>
        private int m_mouseDragDropDown;
        private Point m_position;

        /// <summary>
        /// Keeps the backing field, the control's Location and the node's Position equal on every
        /// set.
        /// </summary>
        public Point Position
        {
            get { return m_position; }
            set { m_position = value; Location = m_position; Content.Position = value; }
        }

        private bool m_selectItem;
        /// <summary>
        /// Setting it also updates the inner control and calls SelectOneItem, which for false runs
        /// the virtual Default.
        /// </summary>
        public bool SelectItem
        {
            get { return m_selectItem; }
            set
            {
                m_selectItem = value;
                DesktopItemBase.Selected = value;
                SelectOneItem(m_selectItem);
            }
        }

        /// <summary>
        /// Only a changed value is written, and it goes to both this control and the inner one;
        /// setting the same text does nothing.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (!base.Text.Equals(value))
                {
                    base.Text = value;
                    DesktopItemBase.Text = value;
                }
            }
        }
        /// <summary>
        /// Casts Parent, so it is null for an item with no parent.
        /// </summary>
        public UserDesktop2 ParentDesktop
        {
            get
            {
                return (UserDesktop2)Parent;
            }
        }

        /// <summary>
        /// Moves seen since the last left press; ItemDragOver moves items only once this exceeds 6.
        /// </summary>
        private int m_countMouseMove;
        public bool UserItem
        {
            get;set;
        }
        public string ImageKey { get; set; }
        public Image Image
        {
            get { return DesktopItemBase.Image; }
            set { DesktopItemBase.Image = value; }
        }
        /// <summary>
        /// Set by Initialize only when the node has a nonzero width or height.
        /// </summary>
        public Size SizeBody
        {
            get; set;
        }
        public KSDesktopItemBase()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Raised from the inner control's click and double click rather than the control's own.
        /// </summary>
        public event MonoMouseEventHandler MouseClick;
        public event MonoMouseEventHandler MouseDoubleClick;

        /// <summary>
        /// Инициализация элемента рабочего стола
        /// </summary>
        /// <param name="node">Узел рабочего стола</param>
        public virtual void Initialize(DesktopNode node)
        {
            // A node with an empty ID gets a fresh Guid for this item; the node's ID is left as it
            // is.
            ID = node.ID != Guid.Empty ? node.ID : Guid.NewGuid();
            Content = node;
            UserItem = node.UserItem;
            ImageKey = node.Image;
            // Must follow Content, because the Position setter writes into Content.
            Position = node.Position;
            // A 0x0 node size leaves SizeBody as it was; 120x0 is kept.
            if (node.Width != 0 || node.Height != 0)
                SizeBody = new Size(node.Width, node.Height);
            Tag = node;
            // This handler is removed first, so a further Initialize call keeps a single
            // DragDrop subscription.
            DesktopItemBase.DragDrop -= ItemDragDrop;
            DesktopItemBase.DragDrop += ItemDragDrop;
            DesktopItemBase.AllowDrop = true;

            // The same remove-then-add pattern is used for every handler below.
            DesktopItemBase.MouseDown -= ItemMouseDown;
            DesktopItemBase.MouseDown += ItemMouseDown;
            DesktopItemBase.MouseMove -= ItemMouseMove;
            DesktopItemBase.MouseMove += ItemMouseMove;
            DesktopItemBase.MouseClick -= mouseClick;
            DesktopItemBase.MouseClick += mouseClick;
            DesktopItemBase.MouseDoubleClick -= DesktopItemBase_MouseDoubleClick;
            DesktopItemBase.MouseDoubleClick += DesktopItemBase_MouseDoubleClick;
            // MouseClick is this class's own event, raised by mouseClick, so an inner click
            // reaches ItemMouseClick with arguments from GetEventArgs.
            MouseClick -= ItemMouseClick;
            MouseClick += ItemMouseClick;
        }

        /// <summary>
        /// Re-raises an inner double click with this item as sender.
        /// </summary>
        private void DesktopItemBase_MouseDoubleClick(object sender, MonoMouseEventArgs e)
        {
            if (MouseDoubleClick != null)
                MouseDoubleClick(this, e);
        }

        /// <summary>
        /// Выделяет и показывает все выделения если необходимо
        /// </summary>
        /// <param name="select"></param>
        public virtual void SelectOneItem(bool select)
        {
            if (select)
            {
                if (Selected != null)
                    Selected(this, new Allabex.Core.Views.Events.DesktopTreeEventArgs(DesktopEnum.OneSelect) { SelectItem = true });
            }
            else
            {
                Default();
            }
        }
        /// <summary>
        /// Clears the field directly rather than through SelectItem, so neither the inner control
        /// nor SelectOneItem is touched.
        /// </summary>
        public virtual void Default()
        {
            m_selectItem = false;
        }
        public virtual void DrawLine(bool moveDown, System.Drawing.Rectangle drawRectangle)
        {
        }
        /// <summary>
        /// Установка значка доступа в элемент рабочего стола
        /// </summary>
        /// <param name="use"></param>
        ///  используется ли цвет
        /// <param name="useColor"></param>
        public virtual void ItemIsUse(bool use, bool useColor)
        {
            if (ImageKey == null) return;
            if (use)
            {
                if (ImageKey.EndsWith("_dis"))
                {
                    // Only the suffix at the end is taken out.
                    ImageKey = ImageKey.Substring(0, ImageKey.Length - "_dis".Length);
                }
            }
            else
            {
                if (!ImageKey.EndsWith("_dis"))
                    ImageKey += "_dis";
            }
        }
        //Обработка щелчка мышью
        private void mouseClick(object sender, MonoMouseEventArgs e)
        {
            if (MouseClick != null)
                MouseClick(sender, GetEventArgs(sender, e));
        }
        /// <summary>
        /// Обработка щелчка мыши по элементу рабочего стола
        /// </summary>
        public virtual void ItemMouseClick(object sender, MonoMouseEventArgs e)
        {
            // A left click ends any press state before the control's click event is raised.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                m_mouseDragDropDown = 0;
            }
            this.OnMouseClick(GetEventArgs(sender, e));
        }
        /// <summary>
        /// Создает дополнительные парамметры к  стандартным щелчка мыши
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Параметры щелчка мыши</param>
        /// <returns></returns>
        public virtual DesktopMouseEventArgs GetEventArgs(object sender, MonoMouseEventArgs e)
        {
            DesktopMouseEventArgs e_arg = new DesktopMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            e_arg.Source = this;
            return e_arg;
        }
        
        public virtual void Cut()
        {

        }

        /// <summary>
        /// Удаляет событие движением выделенности и нажатия клавиши мыши
        /// </summary>
        public virtual void Unsubscribe()
        {
        }
        public virtual void RefreshContent()
        {
        }
        /// <summary>
        /// Компоновка панели
        /// </summary>
        /// <param name="panel">Панель для компоновки</param>
        /// <param name="step">Шаг</param>
        public void SetLocationPanel(MonoControl panel, int step)
        {
            Size size = panel.Size;
            this.Size = new Size(panel.Size.Width + 3 * step, panel.Size.Height + 3 * step);
            panel.Size = size;
        }
        /// <summary>
        /// Размещает элемент рабочего стола на заданной позиции
        /// </summary>
        /// <param name="position">Позиция</param>
        public void SetPosition(Point position)
        {
            Position = position;
        }
        /// <summary>
        /// Takes the item out of both the desktop's Controls and its Items list, each only if
        /// present; Parent is read once beforehand.
        /// </summary>
        public void Remove()
        {
            UserDesktop2 desktop = (UserDesktop2)this.Parent;
            if (desktop.Controls.Contains(this))
            {
                desktop.Controls.Remove(this);
            }
            if (desktop.Items.Contains(this))
            {
                desktop.Items.Remove(this);
            }
        }
        /// <summary>
        /// Обработчик нажатия левой клавиши мыши для элемента рабочего стола
        /// </summary>
        public virtual void ItemMouseDown(object sender, MonoMouseEventArgs e)
        {
            // Any press focuses the desktop, resets its selection through Default and then selects
            // this item.
            ParentDesktop.Focus();
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A left press records the item position and cursor as the drag origin and brings
                // the item to the front. It then starts a Move drag whose data is the desktop's
                // SelectedItems paired with DesktopItem, the two-element array that MoveItems
                // reads.
                m_mouseDragDropDown = 1;

                m_countMouseMove = 0;
                ParentDesktop.BeginMovePoint = new Point(this.Position.X, this.Position.Y);
                ParentDesktop.BeginMovePointCursor = MonoCursor.Position;
                ParentDesktop.Controls.SetChildIndex(this, 0);
                
                ParentDesktop.Default();
                SelectItem = true;
                DesktopItemBase.DoDragDrop(new object[] { ((UserDesktop2)this.Parent).SelectedItems, BookmarkItemType.DesktopItem }, MonoDragDropEffects.Move);
            }
            else
            {
                ParentDesktop.Default();
                SelectItem = true;
            }
        }
        /// <summary>
        /// Обработчик перемещения мыши по элементу рабочего стола
        /// </summary>
        public virtual void ItemMouseMove(object sender, MonoMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_mouseDragDropDown == 1)
                {
                    // The count is post-incremented before the other checks, so the state becomes
                    // 2 on the seventh move with the left button held.
                    if (m_countMouseMove++ > 5 && !Content.Blocked && this.Parent!=null)
                    {
                        m_mouseDragDropDown = 2;
                    }
                }
            }
        }
        /// <summary>
        /// Обработчик перетаскивания
        /// </summary>
        public virtual void ItemDragDrop(object sender, MonoDragEventArgs e)
        {
                // A user item hands the drop to the parent desktop; other items move the dragged
                // items by the last cursor offset and then raise Save.
                if (Content.UserItem)
                {
                    ((UserDesktop2)this.Parent).OnDragDrop(sender, e);
                }
                else
                {
                    MoveItems(e);
                    if (Save != null)
                        this.Save(this, new System.EventArgs());
                }
        }
        /// <summary>
        /// Обработчик просмотра перетаскивания
        /// </summary>
        public virtual void ItemDragOver(object sender, MonoDragEventArgs e)
        {
            // Copy over a user item and Move otherwise, but Move when the only dragged item is
            // this one; drag data of another shape is ignored by the catch.
            e.Effect = Content.UserItem ? MonoDragDropEffects.Copy : MonoDragDropEffects.Move;
            try
            {
                object[] objs = e.Data.GetData(typeof(object[])) as object[];
                if (objs != null)
                {
                    if (objs.Length > 1)
                    {
                        List<KSDesktopItemBase> items = (List<KSDesktopItemBase>)objs[0];
                        if (items.Count == 1 && items[0] == this)
                        {
                            e.Effect = MonoDragDropEffects.Move;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            
            // Items follow the cursor only after more than six moves since the press.
            if (m_countMouseMove > 6)
            {
                MoveItems(e);
            }
        }
        /// <summary>
        /// Обработка перемещения
        /// </summary>
        /// <param name="e"></param>
        private void MoveItems(MonoDragEventArgs e)
        {
            try
            {
                object[] objs = e.Data.GetData(typeof(object[])) as object[];
                if (objs != null)
                {
                    if (objs.Length >= 2)
                    {
                        if (((BookmarkItemType)objs[1]) == BookmarkItemType.DesktopItem)
                        {
                            if (ParentDesktop != null)
                            {
                                List<KSDesktopItemBase> items = (List<KSDesktopItemBase>)objs[0];
                                foreach (KSDesktopItemBase item in items)
                                {
                                    // Each item moves by the cursor offset since the origin,
                                    // clamped at 0. For example, an item at (50,40) with origin
                                    // (200,100) and an event at (180,130) moves to (30,70).
                                    item.Position = new Point(Math.Max(0, item.Position.X + e.X - ParentDesktop.BeginMovePointCursor.X), Math.Max(0, item.Position.Y + e.Y - ParentDesktop.BeginMovePointCursor.Y));
                                }
                                // The origin becomes the current point, so the next call applies
                                // only the new offset. Data of another shape or a failed cast ends
                                // the method without moving anything further.
                                ParentDesktop.BeginMovePointCursor = new Point(e.X, e.Y);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// The inner control's reported auto-size is applied to both it and this control.
        /// </summary>
        private void DesktopItemBase_ChangedAutoSize(object sender, ChangedSizeEventArgs e)
        {
            Size size = e.Size;
            DesktopItemBase.Size = size;
            this.Size = size;
        }
        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        /// <summary>
        /// Runs from the constructor, so the inner 100x100 control exists and its auto-size change
        /// is hooked before Initialize wires the other events.
        /// </summary>
        private void InitializeComponent()
        {
            this.DesktopItemBase = new Allabex.Core.MonoControls.MonoDesktopItemBase();
            this.DesktopItemBase.Size = new System.Drawing.Size(100, 100);
            DesktopItemBase.ChangedAutoSize += new ChangedSizeEventHandler(DesktopItemBase_ChangedAutoSize);
            // 
            // KSDesktopItemBase
            // 
            this.Controls.Add(this.DesktopItemBase);
        }
    }
}
