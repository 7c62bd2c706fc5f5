// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbar and UltraToolbarsCollection (Infragistics
// WinForms, commercial, not available here): a toolbar (or the main menu bar) of a toolbars manager, drawn as a
// real ToolStrip (MenuStrip for the main menu bar) in the dock area of its position.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class UltraToolbar
    {
        private readonly ToolsCollection m_tools;
        private bool m_visible = true;

        public UltraToolbar(string key)
        {
            Key = key;
            m_tools = new ToolsCollection(this);
        }

        public string Key { get; private set; }

        public string Text { get; set; }

        public bool IsMainMenuBar { get; set; }

        public DockedPosition DockedPosition { get; set; }

        /// <summary>
        /// Row and column only set the order of the strips. Each toolbar gets its own strip, so
        /// toolbars that share a row are stacked in this stub, unlike Infragistics, which places
        /// them side by side.
        /// </summary>
        public int DockedColumn { get; set; }

        public int DockedRow { get; set; }

        public DefaultableBoolean ShowInToolbarList { get; set; }

        /// <summary>
        /// Nothing in this stub reads these settings, so the limits on customizing, floating,
        /// hiding and docking have no effect, unlike Infragistics, which applies them.
        /// </summary>
        public UltraToolbarSettings Settings { get; } = new UltraToolbarSettings();

        /// <summary>The tools placed on the toolbar.</summary>
        public ToolsCollection Tools { get { return m_tools; } }

        /// <summary>The tools placed on the toolbar, as the designer adds them.</summary>
        public ToolsCollection NonInheritedTools { get { return m_tools; } }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                if (Strip != null)
                    Strip.Visible = value;
                if (ToolbarsManager != null)
                    ToolbarsManager.LayoutDockAreas();
            }
        }

        public UltraToolbarsManager ToolbarsManager { get; internal set; }

        internal ToolStrip Strip { get; private set; }

        internal ToolStrip CreateStrip()
        {
            var strip = IsMainMenuBar ? new MenuStrip() : new ToolStrip();
            strip.Name = Key;
            strip.Text = Text;
            // The grip is always hidden here, so a toolbar cannot be dragged elsewhere, unlike
            // Infragistics, where an unlocked toolbar can be moved by its grab handle.
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Dock = DockedPosition == DockedPosition.Left || DockedPosition == DockedPosition.Right ? DockStyle.Left : DockStyle.Top;
            if (strip.Dock == DockStyle.Left)
                strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            foreach (var tool in m_tools.Ordered())
            {
                if (tool.InstanceProps.IsFirstInGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(tool.CreateItem(IsMainMenuBar));
            }
            strip.Visible = m_visible;
            Strip = strip;
            return strip;
        }
    }

    public class UltraToolbarSettings
    {
        public DefaultableBoolean AllowCustomize { get; set; }

        public DefaultableBoolean AllowFloating { get; set; }

        public DefaultableBoolean AllowHiding { get; set; }

        public DefaultableBoolean AllowDockTop { get; set; }

        public DefaultableBoolean AllowDockBottom { get; set; }

        public DefaultableBoolean AllowDockLeft { get; set; }

        public DefaultableBoolean AllowDockRight { get; set; }

        public DefaultableBoolean FillEntireRow { get; set; }

        public ToolDisplayStyle ToolDisplayStyle { get; set; }

        public Appearance Appearance { get; set; }
    }

    public class UltraToolbarsCollection : IEnumerable<UltraToolbar>
    {
        private readonly UltraToolbarsManager m_manager;
        private readonly List<UltraToolbar> m_toolbars = new List<UltraToolbar>();

        internal UltraToolbarsCollection(UltraToolbarsManager manager)
        {
            m_manager = manager;
        }

        public int Count { get { return m_toolbars.Count; } }

        public UltraToolbar this[int index] { get { return m_toolbars[index]; } }

        public UltraToolbar this[string key]
        {
            get
            {
                var toolbar = m_toolbars.Find(t => t.Key == key);
                if (toolbar == null)
                    throw new KeyNotFoundException(string.Format("Key not found: '{0}'", key));
                return toolbar;
            }
        }

        public bool Exists(string key)
        {
            return m_toolbars.Exists(t => t.Key == key);
        }

        public UltraToolbar AddToolbar(string key)
        {
            var toolbar = new UltraToolbar(key);
            Add(toolbar);
            return toolbar;
        }

        public void Add(UltraToolbar toolbar)
        {
            toolbar.ToolbarsManager = m_manager;
            m_toolbars.Add(toolbar);
            m_manager.OnChanged();
        }

        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (var toolbar in toolbars)
                toolbar.ToolbarsManager = m_manager;
            m_toolbars.AddRange(toolbars);
            m_manager.OnChanged();
        }

        public void Remove(UltraToolbar toolbar)
        {
            m_toolbars.Remove(toolbar);
            m_manager.OnChanged();
        }

        public void Clear()
        {
            m_toolbars.Clear();
            m_manager.OnChanged();
        }

        public IEnumerator<UltraToolbar> GetEnumerator()
        {
            return m_toolbars.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_toolbars.GetEnumerator();
        }

        internal List<UltraToolbar> Ordered()
        {
            var ordered = new List<UltraToolbar>(m_toolbars);
            // Main menu first, then by row and column, as docked.
            ordered.Sort((a, b) => a.IsMainMenuBar != b.IsMainMenuBar ? (a.IsMainMenuBar ? -1 : 1) : a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : a.DockedColumn.CompareTo(b.DockedColumn));
            return ordered;
        }
    }
}
