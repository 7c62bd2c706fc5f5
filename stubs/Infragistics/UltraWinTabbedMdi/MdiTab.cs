// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTab, MdiTabSettings and the tab events (Infragistics
// WinForms, commercial, not available here): the tab of one MDI child form.
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabbedMdi
{
    public class MdiTab
    {
        private readonly MdiTabSettings m_settings;

        internal MdiTab(Form form, MdiTabSettings defaults)
        {
            Form = form;
            // Copies two of the manager's settings once, so later changes to the manager's
            // TabSettings never reach this tab; Infragistics resolves unset tab settings from the
            // manager's when they are used.
            m_settings = new MdiTabSettings { CloseButtonVisibility = defaults.CloseButtonVisibility, AllowClose = defaults.AllowClose };
            Page = new TabPage(form.Text);
        }

        internal TabPage Page { get; private set; }

        public Form Form { get; private set; }

        public string Key { get; set; }

        public object Tag { get; set; }

        public string Text
        {
            get { return Page.Text; }
            set { Page.Text = value; }
        }

        public MdiTabSettings Settings { get { return m_settings; } }

        public void Activate()
        {
            Form.Activate();
        }

        public void Close()
        {
            Form.Close();
        }
    }

    public class MdiTabSettings
    {
        public TabCloseButtonVisibility CloseButtonVisibility { get; set; }

        public DefaultableBoolean AllowClose { get; set; }

        public DefaultableBoolean DisplayFormIcon { get; set; }

        public Appearance TabAppearance { get; set; }

        public Appearance SelectedTabAppearance { get; set; }
    }

    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);

    public class MdiTabEventArgs : EventArgs
    {
        public MdiTabEventArgs(MdiTab tab)
        {
            Tab = tab;
        }

        public MdiTab Tab { get; private set; }
    }

    public delegate void CancelableMdiTabEventHandler(object sender, CancelableMdiTabEventArgs e);

    public class CancelableMdiTabEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CancelableMdiTabEventArgs(MdiTab tab)
        {
            Tab = tab;
        }

        public MdiTab Tab { get; private set; }
    }
}
