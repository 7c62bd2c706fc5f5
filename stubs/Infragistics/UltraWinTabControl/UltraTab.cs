// Stands in for Infragistics.Win.UltraWinTabControl.UltraTab, UltraTabPageControl and UltraTabSharedControlsPage
// (Infragistics WinForms, commercial, not available here): a tab and its page (a real TabPage).
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public class UltraTab
    {
        private UltraTabControl m_control;
        private UltraTabPageControl m_page;
        private string m_text;
        private bool m_visible = true;

        public UltraTab()
        {
        }

        public UltraTab(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public int Index { get; private set; }

        public object Tag { get; set; }

        public Appearance Appearance { get; set; }

        /// <summary>
        /// Only stored: the page's own ToolTipText is never set from it, so no tooltip shows for
        /// the tab, whereas Infragistics shows this text over the tab.
        /// </summary>
        public string ToolTipText { get; set; }

        public UltraTabControl TabControl { get { return m_control; } }

        public UltraTabPageControl TabPage
        {
            get { return m_page; }
            set
            {
                m_page = value;
                if (value != null)
                {
                    value.Tab = this;
                    if (m_text != null)
                        value.Text = m_text;
                }
            }
        }

        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                if (m_page != null)
                    m_page.Text = value;
            }
        }

        public bool Selected
        {
            get { return m_control != null && m_control.SelectedTab == this; }
            set { if (value && m_control != null) m_control.SelectedTab = this; }
        }

        public bool Active
        {
            get { return Selected; }
            set { Selected = value; }
        }

        public bool Enabled
        {
            get { return m_page == null || m_page.Enabled; }
            set { if (m_page != null) m_page.Enabled = value; }
        }

        /// <summary>Whether the tab is shown; a hidden tab's page is taken out of the TabControl.</summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible == value)
                    return;
                m_visible = value;
                if (m_control == null || m_page == null)
                    return;
                if (value)
                    m_control.TabPages.Insert(m_control.Tabs.VisibleIndexBefore(this), m_page);
                else
                    m_control.TabPages.Remove(m_page);
            }
        }

        internal void Attach(UltraTabControl control, int index)
        {
            m_control = control;
            Index = index;
        }
    }

    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>The page of the controls every tab shares (not shown as a tab of its own).</summary>
    public class UltraTabSharedControlsPage : TabPage
    {
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previousSelectedTab, UltraTab tab)
        {
            PreviousSelectedTab = previousSelectedTab;
            Tab = tab;
        }

        public UltraTab PreviousSelectedTab { get; private set; }

        public UltraTab Tab { get; private set; }
    }

    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);

    public class SelectedTabChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }
}
