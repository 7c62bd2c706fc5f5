// Stands in for Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager (Infragistics WinForms, commercial, not
// available here): shows the MDI children of a form as tabs. A real TabControl strip is docked at the top of
// the MDI parent; each child gets a tab (InitializeTab is raised for it) and is shown maximized; choosing a
// tab activates its child, closing a child removes its tab, a middle click on a tab closes its child when the
// tab's close button is not hidden.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabbedMdi
{
    public class UltraTabbedMdiManager : Component, ISupportInitialize
    {
        private Form m_mdiParent;
        private TabControl m_strip;
        private readonly List<MdiTab> m_tabs = new List<MdiTab>();
        private readonly MdiTabSettings m_tabSettings = new MdiTabSettings();
        private bool m_activating;

        public UltraTabbedMdiManager()
        {
        }

        public UltraTabbedMdiManager(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>The form whose MDI children are shown as tabs.</summary>
        public Form MdiParent
        {
            get { return m_mdiParent; }
            set
            {
                if (m_mdiParent == value)
                    return;
                if (m_mdiParent != null)
                    Detach();
                m_mdiParent = value;
                if (value != null)
                    Attach();
            }
        }

        public bool Enabled { get; set; } = true;

        public MdiTabSettings TabSettings { get { return m_tabSettings; } }

        public ViewStyle ViewStyle { get; set; }

        public Appearance Appearance { get; set; }

        public IList<MdiTab> Tabs { get { return m_tabs.AsReadOnly(); } }

        public MdiTab ActiveTab
        {
            get { return m_mdiParent == null ? null : TabFromForm(m_mdiParent.ActiveMdiChild); }
        }

        public DefaultableBoolean UseAppStyling { get; set; }

        public event MdiTabEventHandler InitializeTab;

        public event MdiTabEventHandler TabActivated;

        public event CancelableMdiTabEventHandler TabClosing;

        public event MdiTabEventHandler TabClosed;

        public MdiTab TabFromForm(Form form)
        {
            return form == null ? null : m_tabs.Find(t => t.Form == form);
        }

        private void Attach()
        {
            m_strip = new TabControl { Dock = DockStyle.Top, Height = 24, Visible = false };
            m_strip.SelectedIndexChanged += StripOnSelectedIndexChanged;
            m_strip.MouseUp += StripOnMouseUp;
            m_mdiParent.Controls.Add(m_strip);
            m_mdiParent.MdiChildActivate += ParentOnMdiChildActivate;
        }

        private void Detach()
        {
            m_mdiParent.MdiChildActivate -= ParentOnMdiChildActivate;
            m_mdiParent.Controls.Remove(m_strip);
            m_strip.Dispose();
            m_strip = null;
            m_tabs.Clear();
        }

        private void ParentOnMdiChildActivate(object sender, EventArgs e)
        {
            // When Enabled is false, activation is ignored here: existing tabs stay and new
            // children get none, whereas Infragistics turns the parent back into plain MDI.
            if (!Enabled)
                return;
            var child = m_mdiParent.ActiveMdiChild;
            if (child == null)
                return;
            var tab = TabFromForm(child);
            if (tab == null)
                tab = AddTab(child);
            if (child.WindowState != FormWindowState.Maximized)
                child.WindowState = FormWindowState.Maximized;
            if (!m_activating && m_strip.SelectedTab != tab.Page)
            {
                m_activating = true;
                m_strip.SelectedTab = tab.Page;
                m_activating = false;
            }
            var handler = TabActivated;
            if (handler != null)
                handler(this, new MdiTabEventArgs(tab));
        }

        private MdiTab AddTab(Form child)
        {
            var tab = new MdiTab(child, m_tabSettings);
            m_tabs.Add(tab);
            var handler = InitializeTab;
            if (handler != null)
                handler(this, new MdiTabEventArgs(tab));
            m_strip.TabPages.Add(tab.Page);
            m_strip.Visible = true;
            child.TextChanged += (s, e) => tab.Page.Text = child.Text;
            child.FormClosing += (s, e) =>
            {
                var closing = TabClosing;
                if (closing == null || e.Cancel)
                    return;
                var args = new CancelableMdiTabEventArgs(tab);
                closing(this, args);
                e.Cancel = args.Cancel;
            };
            child.FormClosed += (s, e) => RemoveTab(tab);
            child.VisibleChanged += (s, e) =>
            {
                // A hidden child keeps no tab; shown again, it gets it back.
                if (child.IsDisposed || m_strip == null)
                    return;
                if (!child.Visible && m_strip.TabPages.Contains(tab.Page))
                    m_strip.TabPages.Remove(tab.Page);
                else if (child.Visible && !m_strip.TabPages.Contains(tab.Page))
                    m_strip.TabPages.Add(tab.Page);
                m_strip.Visible = m_strip.TabPages.Count > 0;
            };
            return tab;
        }

        private void RemoveTab(MdiTab tab)
        {
            m_tabs.Remove(tab);
            if (m_strip != null)
            {
                m_strip.TabPages.Remove(tab.Page);
                m_strip.Visible = m_strip.TabPages.Count > 0;
            }
            var handler = TabClosed;
            if (handler != null)
                handler(this, new MdiTabEventArgs(tab));
        }

        private void StripOnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_activating || m_strip.SelectedTab == null)
                return;
            var tab = m_tabs.Find(t => t.Page == m_strip.SelectedTab);
            if (tab == null || tab.Form.IsDisposed)
                return;
            m_activating = true;
            tab.Form.Activate();
            m_activating = false;
        }

        private void StripOnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Middle)
                return;
            for (int i = 0; i < m_strip.TabCount; i++)
            {
                if (!m_strip.GetTabRect(i).Contains(e.Location))
                    continue;
                var tab = m_tabs.Find(t => t.Page == m_strip.TabPages[i]);
                // Only CloseButtonVisibility decides here; AllowClose, which in Infragistics keeps
                // a tab from being closed, is ignored.
                if (tab != null && tab.Settings.CloseButtonVisibility != TabCloseButtonVisibility.Never)
                    tab.Form.Close();
                return;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum ViewStyle { Default, Standard, Office2003, Office2007, VisualStudio2005 }
}
