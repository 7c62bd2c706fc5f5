// Stands in for Infragistics.Win.UltraWinToolbars.ToolBase, ButtonTool, PopupMenuTool and StateButtonTool
// (Infragistics WinForms, commercial, not available here): the tools of toolbars and menus. A tool of the
// manager's Tools is the "root" tool with the shared settings; the tools placed on a toolbar or in a popup menu
// are instances found by the same key. Drawn as ToolStrip items: a button is a ToolStripButton on a toolbar and
// a ToolStripMenuItem in a menu, a popup menu a drop-down (split button when its arrow is segmented).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public abstract class ToolBase
    {
        private SharedProps m_sharedProps = new SharedProps();
        private readonly InstanceProps m_instanceProps = new InstanceProps();

        protected ToolBase(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public object Tag { get; set; }

        public SharedProps SharedProps { get { return Root == null ? m_sharedProps : Root.m_sharedProps; } }

        /// <summary>The shared settings as the designer sets them (on the root tool).</summary>
        public SharedProps SharedPropsInternal { get { return m_sharedProps; } }

        public InstanceProps InstanceProps { get { return m_instanceProps; } }

        public bool EnabledResolved { get { return SharedProps.Enabled; } }

        public bool VisibleResolved { get { return SharedProps.Visible && m_instanceProps.Visible; } }

        /// <summary>Position of the tool among the tools of its manager; -1 when it has none.</summary>
        public int Index
        {
            // Gives the position of the key in the manager's Tools, so an instance on a toolbar or
            // menu reports its root's index, not its own place there as Infragistics does.
            get { return ToolbarsManager == null ? -1 : ToolbarsManager.Tools.IndexOf(Key); }
        }

        /// <summary>The manager the tool belongs to.</summary>
        public UltraToolbarsManager ToolbarsManager { get; internal set; }

        internal ToolBase Root
        {
            get
            {
                if (ToolbarsManager == null)
                    return null;
                var root = ToolbarsManager.Tools.Find(Key);
                return root == this ? null : root;
            }
        }

        internal ToolBase Resolved { get { return Root ?? this; } }

        /// <summary>A new instance of the tool (same type and key), to place on a toolbar or menu.</summary>
        internal ToolBase CloneInstance()
        {
            var copy = (ToolBase)System.Activator.CreateInstance(GetType(), Key);
            copy.ToolbarsManager = ToolbarsManager;
            return copy;
        }

        /// <summary>Draws the tool; <paramref name="inMenu"/> when it is an item of a menu or drop-down.</summary>
        internal abstract ToolStripItem CreateItem(bool inMenu);

        protected void Decorate(ToolStripItem item)
        {
            var shared = SharedProps;
            item.Name = Key;
            item.Text = m_instanceProps.Caption ?? shared.Caption ?? Key;
            item.ToolTipText = shared.ToolTipText;
            item.Enabled = shared.Enabled;
            item.Visible = shared.Visible && m_instanceProps.Visible;
            item.Tag = this;
            var image = ToolbarsManager == null ? null : ToolbarsManager.ResolveImage(shared.AppearancesSmall.Appearance);
            if (image != null)
            {
                item.Image = image;
                item.DisplayStyle = shared.DisplayStyle == ToolDisplayStyle.ImageAndText || shared.DisplayStyle == ToolDisplayStyle.TextOnlyInMenus || item is ToolStripMenuItem ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            }
            else
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            var menuItem = item as ToolStripMenuItem;
            if (menuItem != null && shared.Shortcut != Shortcut.None)
                menuItem.ShortcutKeys = (Keys)shared.Shortcut;
            shared.Track(item);
        }

        protected void HookClick(ToolStripItem item)
        {
            item.Click += (s, e) =>
            {
                if (ToolbarsManager != null)
                    ToolbarsManager.OnToolClick(this);
            };
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key)
            : base(key)
        {
        }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            Decorate(item);
            HookClick(item);
            return item;
        }
    }

    public class StateButtonTool : ToolBase
    {
        private bool m_checked;

        public StateButtonTool(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Setting Checked only stores the state on the root tool, and items already drawn keep
        /// their old check mark, whereas Infragistics shows the change on every instance at once.
        /// </summary>
        public bool Checked
        {
            get { return ((StateButtonTool)Resolved).m_checked; }
            set { ((StateButtonTool)Resolved).m_checked = value; }
        }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item;
            if (inMenu)
                item = new ToolStripMenuItem { CheckOnClick = true, Checked = Checked };
            else
                item = new ToolStripButton { CheckOnClick = true, Checked = Checked };
            Decorate(item);
            item.Click += (s, e) => Checked = item is ToolStripMenuItem ? ((ToolStripMenuItem)item).Checked : ((ToolStripButton)item).Checked;
            HookClick(item);
            return item;
        }
    }

    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection m_tools;

        public PopupMenuTool(string key)
            : base(key)
        {
            m_tools = new ToolsCollection(this);
        }

        /// <summary>The tools of the menu (those of the root tool when this is an instance).</summary>
        public ToolsCollection Tools { get { return ((PopupMenuTool)Resolved).m_tools; } }

        public DropDownArrowStyle DropDownArrowStyle { get; set; }

        public ToolsCollection NonInheritedTools { get { return m_tools; } }

        /// <summary>Shows the menu as a context menu at the position on the screen.</summary>
        public void ShowPopup(System.Drawing.Point screenPoint)
        {
            var menu = new ContextMenuStrip();
            foreach (var child in Tools.Ordered())
                AddChild(menu.Items, child);
            menu.Show(screenPoint);
        }

        public void ShowPopup()
        {
            ShowPopup(Cursor.Position);
        }

        /// <summary>Opens the menu (at the mouse pointer).</summary>
        public void DropDown()
        {
            // Opens at the mouse pointer wherever the tool is, whereas Infragistics drops the menu
            // down from the tool itself.
            ShowPopup();
        }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripDropDownItem item;
            if (inMenu)
                item = new ToolStripMenuItem();
            else if (((PopupMenuTool)Resolved).DropDownArrowStyle == DropDownArrowStyle.Segmented)
                item = new ToolStripSplitButton();
            else
                item = new ToolStripDropDownButton();
            Decorate(item);
            if (item is ToolStripSplitButton)
                ((ToolStripSplitButton)item).ButtonClick += (s, e) => { if (ToolbarsManager != null) ToolbarsManager.OnToolClick(this); };
            foreach (var child in Tools.Ordered())
                AddChild(item.DropDownItems, child);
            return item;
        }

        private void AddChild(ToolStripItemCollection items, ToolBase child)
        {
            if (child.ToolbarsManager == null)
                child.ToolbarsManager = ToolbarsManager;
            if (child.InstanceProps.IsFirstInGroup && items.Count > 0)
                items.Add(new ToolStripSeparator());
            items.Add(child.CreateItem(true));
        }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key)
            : base(key)
        {
        }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            var item = new ToolStripLabel();
            Decorate(item);
            return item;
        }
    }

    /// <summary>The tools of a manager, a toolbar or a popup menu, by index or key.</summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly object m_owner;
        private readonly List<ToolBase> m_tools = new List<ToolBase>();

        internal ToolsCollection(object owner)
        {
            m_owner = owner;
        }

        public int Count { get { return m_tools.Count; } }

        public ToolBase this[int index] { get { return m_tools[index]; } }

        public ToolBase this[string key]
        {
            get
            {
                var tool = Find(key);
                if (tool == null)
                    throw new KeyNotFoundException(string.Format("Key not found: '{0}'", key));
                return tool;
            }
        }

        public bool Exists(string key)
        {
            return Find(key) != null;
        }

        public void Add(ToolBase tool)
        {
            // A key already in the manager's Tools is accepted again here, and Find, IndexOf and
            // the key indexer then see only the first; Infragistics rejects a repeated key in the
            // manager's Tools.
            m_tools.Add(tool);
            Changed();
        }

        /// <summary>Places an instance of the manager's tool of that key.</summary>
        public ToolBase AddTool(string key)
        {
            var manager = Manager;
            var root = manager == null ? null : manager.Tools.Find(key);
            if (root == null)
                throw new KeyNotFoundException(string.Format("Key not found: '{0}'", key));
            var instance = root.CloneInstance();
            Add(instance);
            return instance;
        }

        public void AddToolRange(string[] keys)
        {
            foreach (var key in keys)
                AddTool(key);
        }

        public void AddRange(ToolBase[] tools)
        {
            m_tools.AddRange(tools);
            Changed();
        }

        public void Remove(ToolBase tool)
        {
            m_tools.Remove(tool);
            Changed();
        }

        public void RemoveAt(int index)
        {
            m_tools.RemoveAt(index);
            Changed();
        }

        public void Insert(int index, ToolBase tool)
        {
            m_tools.Insert(index, tool);
            Changed();
        }

        public void Clear()
        {
            m_tools.Clear();
            Changed();
        }

        public int IndexOf(string key)
        {
            return m_tools.FindIndex(t => t.Key == key);
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return m_tools.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_tools.GetEnumerator();
        }

        internal ToolBase Find(string key)
        {
            return m_tools.Find(t => t.Key == key);
        }

        internal List<ToolBase> Ordered()
        {
            return new List<ToolBase>(m_tools);
        }

        private UltraToolbarsManager Manager
        {
            get
            {
                if (m_owner is UltraToolbarsManager) return (UltraToolbarsManager)m_owner;
                if (m_owner is UltraToolbar) return ((UltraToolbar)m_owner).ToolbarsManager;
                if (m_owner is ToolBase) return ((ToolBase)m_owner).ToolbarsManager;
                return null;
            }
        }

        private void Changed()
        {
            var manager = Manager;
            if (manager != null)
            {
                if (m_owner is UltraToolbarsManager)
                    foreach (var tool in m_tools)
                        tool.ToolbarsManager = manager;
                manager.OnChanged();
            }
        }
    }
}
