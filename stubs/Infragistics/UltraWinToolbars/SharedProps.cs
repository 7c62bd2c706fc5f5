// Stands in for Infragistics.Win.UltraWinToolbars.SharedProps, InstanceProps and AppearancesHolder
// (Infragistics WinForms, commercial, not available here): the settings a tool shares with every instance of it
// (caption, tooltip, image, enabled, visible) and those of one instance (a group separator before it). A change
// of a shared setting is shown at once on the menu items and buttons drawn for the tool.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class SharedProps
    {
        private readonly List<ToolStripItem> m_items = new List<ToolStripItem>();
        private string m_caption;
        private string m_toolTipText;
        private bool m_enabled = true;
        private bool m_visible = true;
        private readonly AppearancesHolder m_appearancesSmall = new AppearancesHolder();
        private readonly AppearancesHolder m_appearancesLarge = new AppearancesHolder();

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; foreach (var item in m_items) item.Text = value; }
        }

        public string CustomizerCaption { get; set; }

        public string ToolTipText
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; foreach (var item in m_items) item.ToolTipText = value; }
        }

        public string Category { get; set; }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; foreach (var item in m_items) item.Enabled = value; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; foreach (var item in m_items) item.Visible = value; }
        }

        public Shortcut Shortcut { get; set; }

        public ToolDisplayStyle DisplayStyle { get; set; }

        public int Width { get; set; }

        public AppearancesHolder AppearancesSmall { get { return m_appearancesSmall; } }

        public AppearancesHolder AppearancesLarge { get { return m_appearancesLarge; } }

        internal void Track(ToolStripItem item)
        {
            m_items.Add(item);
        }

        internal void Untrack()
        {
            m_items.Clear();
        }
    }

    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }

        public bool Visible { get; set; } = true;

        public string Caption { get; set; }

        public int Width { get; set; }
    }

    public class AppearancesHolder
    {
        public Appearance Appearance { get; set; }

        public Appearance HotTrackAppearance { get; set; }

        public Appearance PressedAppearance { get; set; }
    }
}
